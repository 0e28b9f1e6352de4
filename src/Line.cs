/*
 * Draws an animated beam quad between two tracked transforms, using two helper transforms as its
 * ends. Update first pushes the far end from point[0] toward point[1] at 180 units per second,
 * then pins both ends and fades the material alpha. Each frame it rebuilds the four vertices and
 * steps a six-frame texture strip. The beam and its helpers are destroyed when either endpoint is
 * missing or inactive, or when the fade ends.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
	private MeshFilter thisMeshFilter;

	private Transform point1;
	private Transform point2;
	public Transform[] point;

	Vector3[] newVertices=new Vector3[4];
	Vector2[] newUV=new Vector2[]{new Vector2(0,0),new Vector2(1,0),new Vector2(0,1),new Vector2(1,1)};
	/// <summary>
	/// Two triangles spanning vertices 0–1 at the point1 end and 2–3 at the point2 end.
	/// </summary>
	int[] newTriangles=new int[]{2,0,3,3,0,1};

	public bool moveOver=false;
	/*偏移纹理控制*/
	MeshRenderer thisMeshRender;
	int Index=0;
	float t=0;
	private static System.Collections.Generic.Dictionary<string, int> bj;

	void Start ()
	{
		point1=new GameObject("point1").transform;
		point2=new GameObject("point2").transform;

		// Both helpers start 2 units above point[0], so the beam grows out from there.
		point1.position=point[0].position+new Vector3(0,2,0);
		point2.position=point[0].position+new Vector3(0,2,0);

		thisMeshFilter=GetComponent<MeshFilter>();
		thisMeshFilter.mesh.uv=newUV;
		thisMeshFilter.mesh.triangles=newTriangles;


		/*偏移纹理控制*/

		thisMeshRender=GetComponent<MeshRenderer>();


	}
	
	string moveState="move1";
	float a=1;
	void Update ()
	{		
		if(point[1]==null||point[0]==null){
			DestroyThis();
			return;
		}

		if(!point[1].gameObject.active||!point[0].gameObject.active){
			DestroyThis();
			return;
		}

		switch (moveState) {
		case "move1":
			point1.position=point[0].position;
			point2.LookAt(point[1].position);
			point2.Translate(Vector3.forward*Time.deltaTime*180);
			// Switches to the fade once the head is within 3 units of point[1]; moveOver marks
			// that arrival.
			if (Vector3.Distance (point2.position, point[1].position)<=3) {
				moveOver=true;
				moveState="move2";
			}
			break;
		case "move2":{
			point1.position=point[0].position;
			point2.position=point[1].position;

			// Alpha drops by 1.5 per second from 1, so the fade lasts about two thirds of a
			// second.
			a-=Time.deltaTime*1.5f;
			if(a<=0){
				a=0;
				DestroyThis();
			}
			thisMeshRender.material.color=new Color(1,1,1,a);

			break;
		}
		}

		/*偏移纹理控制*/
		Offset ();

		// The cross product with up gives a horizontal unit vector across the beam, making the
		// quad two units wide. If both ends coincide, the normalized direction is zero and the
		// quad collapses.
		ChangeMesh(Vector3.Cross((point2.position-point1.position).normalized,Vector3.up));
	}

	void ChangeMesh(Vector3 vec){
		newVertices [0]=point1.position-vec;
		newVertices [1]=point1.position+vec;
		newVertices [2]=point2.position-vec;
		newVertices [3]=point2.position+vec;
		thisMeshFilter.mesh.vertices=newVertices;
	}

	void DestroyThis(){
		UnityEngine.Object.Destroy(gameObject);
		UnityEngine.Object.Destroy(point1.gameObject);
		UnityEngine.Object.Destroy(point2.gameObject);
	}

	void Offset(){
		t+=Time.deltaTime;
		// Advances one frame every 0.1 s through six rows of a single-column strip, wrapping after
		// 5; e.g. Index 2 gives offset y = 1 - 1/6 - 2/6 = 0.5.
		if(t>0.1f){
			t=0;
			Index++;
			if(Index>=6){
				Index=0;
			}

			Vector2 tiling=new Vector2 (1f,0.1666667f);

			int x=0;
			int y=Index/1;

			Vector2 offset=new Vector2 (x*tiling.x,1-tiling.y-y*tiling.y);

			thisMeshRender.material.SetTextureOffset("_MainTex",offset);
			thisMeshRender.material.SetTextureScale("_MainTex",tiling);
		}
	}
}
