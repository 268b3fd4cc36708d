using UnityEngine;

[System.Serializable]
public class Triangle3D {
	
	public Vector3[] points;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Triangle3D"/> class.
	/// </summary>
	
	public Triangle3D() {
		
		points = new Vector3[] {new Vector3(), new Vector3(), new Vector3()};
		
	}
	
	public Triangle3D(Vector3 pPointA, Vector3 pPointB, Vector3 pPointC) {
		
		points = new Vector3[] {pPointA, pPointB, pPointC};
	}
	
	/// <summary>
	/// Returns the points for the longest edge.
	/// </summary>
	/// <returns>
	/// The points of the longest edge.
	/// </returns>
	public int[] LongestEdge() {
		
		int[] line = new int[] {0, 1};
		float lineDistance = -1f;
		float pointDistance = -1f;
		
		for(int i = 0; i < points.Length; i ++) {
			int next = (i + 1) % points.Length;
			// Squared length is enough for comparing edges and avoids a square root.
			pointDistance = (points[next] - points[i]).sqrMagnitude;
			
			// With ">=", a tie goes to the later edge; the edges checked are 0-1, 1-2, 2-0.
			if(pointDistance >= lineDistance) {
				lineDistance = pointDistance;
				
				line[0] = i;
				line[1] = next;
			}
		}
		
		return line;
	}
	
	/// <summary>
	/// Half the length of the cross product: edges (2,0,0) and (0,3,0) give 6 / 2 = 3.
	/// </summary>
	public float Area() {
		
		//Use cross product
		return Vector3.Cross(points[1] - points[0], points[2] - points[0]).magnitude * 0.5f;
	}
	
	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="Triangle3D"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="Triangle3D"/>.
	/// </returns>
	public override string ToString() {
		
		return "Triangle: " + points[0] + " : " + points[1] + " : " + points[2];
		
	}
	
}
