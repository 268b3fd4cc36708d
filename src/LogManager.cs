/*
 * Drives the log's Animator, looked up once in Awake, through a Start trigger and a Slimed bool.
 * It also shows or hides the magnet object, which starts hidden.
 */
using UnityEngine;

public class LogManager : MonoBehaviour
{
	public GameObject log;
	public GameObject magnetContainer;

	[HideInInspector]
	public Animator animator;

	private void Awake()
	{
		PlayGlobal.logMananger = this;

		animator = log.GetComponent<Animator>();
		magnetContainer.SetActive(false);
	}

	public void StartRotation()
	{
		// Clears any pending Stop trigger so it can't act on the Animator right after Start.
		animator.ResetTrigger("Stop");
		animator.SetTrigger("Start");
	}

	public void LogSlimedOn()
	{
		animator.SetBool("Slimed", true);
	}

	public void LogSlimedOff()
	{
		animator.SetBool("Slimed", false);
	}

	public void SetupMagnet()
	{
		magnetContainer.SetActive(true);
	}

	public void RemoveMagnet()
	{
		magnetContainer.SetActive(false);
	}
}
