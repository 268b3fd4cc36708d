/*
 * Plays a particle system when triggered and destroys its own GameObject five seconds later.
 * OnDestroy passes the stored wait handle to Global.instance.Wait_Remove.
 */
#region Standard


#endregion

#region Unity

using UnityEngine;

#endregion

public class GlobalDialog_ReturnInsentive_Particles : MonoBehaviour
{
	#region Inspector Vars

	public ParticleSystem particles;

	#endregion

	#region Private Vars

		private Global.WaitItem waitHandle;

	#endregion

	#region Unity

	private void OnDestroy()
	{
		Global.instance.Wait_Remove(waitHandle);
	}

	#endregion

	#region Public Methods

	public void Trigger()
	{
		particles.Play();

		waitHandle = Global.instance.Wait(5, () => {
			GameObject.Destroy(gameObject);
        });
	}

	#endregion



}
