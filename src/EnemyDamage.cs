using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dents the car's meshes on hard impacts and, while repairNow is set, eases vertices back to their
/// original positions.
/// </summary>
public class EnemyDamage : MonoBehaviour {

	public bool useDamage = false;

	/// <summary>
	/// In mesh local units. Repair treats a vertex closer than this as restored.
	/// </summary>
	float minimumVertDistanceForDamagedMesh = .002f; //Smallest vertex distance to register on the deformed mesh

	/// <summary>
	/// Compared against relative velocity magnitude, not a physical force.
	/// </summary>
	float minimumCollisionForce = 5f; //The smallest Force which registers into the vertex manipulation

	public float damageMultiplier = 1f; //General Damage Multiplier

	public float damageRadius = .5f; //Detecting Vertices in the radius

	public float randomizeVertices = 1f; //Simulating deformation on the deforming mesh area

	/// <summary>
	/// Clamp on how far any vertex may move from its original position.
	/// </summary>
	public float maximumDamage = .5f; //The max radius that mesh vertices can deform
  									    //Set Zero to disable

	public MeshFilter[] deformableMeshFilters; //The mesh or meshes to deform

	/// <summary>
	/// All four must be set when deformableMeshFilters is left empty, since auto-collection
	/// excludes meshes under them.
	/// </summary>
	public Transform FrontLeftWheelTransform; //Currently has to be assigned manually
	public Transform FrontRightWheelTransform;
	public Transform RearLeftWheelTransform;
	public Transform RearRightWheelTransform;

	Vector3 localVector;
	Quaternion rot = Quaternion.identity;

	[HideInInspector]
	public bool sleep = true;

	originalMeshVerts[] originalMeshData;

	public bool repairNow = false;
  bl_MiniMapItem miniMap;


	void OnEnable()
  {
    miniMap = transform.GetComponent<bl_MiniMapItem>();
    // Assumes a bl_MiniMapItem on this object; OnDisable checks for one first.
    miniMap.ShowItem();
  }

  void OnDisable()
  {
    if(miniMap)
      miniMap.HideItem();
  }



	/// <summary>
	/// Setup runs only if damage is on at Start. Otherwise the vertex snapshot loads on the first
	/// collision or repair.
	/// </summary>
	void Start () 
	{
		if (useDamage) 
		{
			DamageInit();
		}
	}
	
	void Update () 
	{
		if (useDamage) 
		{
			Damage();
		}
	}

	void DamageInit()
	{
		// An empty list means collect all child meshes except wheels and objects tagged "Health".
		if (deformableMeshFilters.Length == 0)
		{
			MeshFilter[] meshFilter = GetComponentsInChildren<MeshFilter>();

			List<MeshFilter> meshFilterList = new List<MeshFilter>();

			foreach (MeshFilter m in meshFilter)
			{
				if (!m.transform.IsChildOf(FrontLeftWheelTransform) &&
					!m.transform.IsChildOf(FrontRightWheelTransform) &&
					!m.transform.IsChildOf(RearLeftWheelTransform) &&
					!m.transform.IsChildOf(RearRightWheelTransform) &&
                    m.gameObject.tag != "Health")
					{
					meshFilterList.Add(m);
					}
			}

			deformableMeshFilters = meshFilterList.ToArray();

		}
		LoadOriginalMeshData();

	}

	/// <summary>
	/// Snapshot of undeformed vertices. Repair and the damage clamp measure against it, so it must
	/// be taken before any dent. Assigning through the array index writes the struct in place.
	/// </summary>
	void LoadOriginalMeshData()
	{
		originalMeshData = new originalMeshVerts[deformableMeshFilters.Length];
		for (int i = 0; i < deformableMeshFilters.Length; i++)
		{
			originalMeshData[i].meshVerts = deformableMeshFilters[i].mesh.vertices; 
		}

	}

	void Damage()
	{
		// sleep is reset each repair pass and cleared again if any vertex is still at least the
		// minimum distance away.
		if (!sleep && repairNow)
		{
			sleep = true;
			for (int j = 0; j < deformableMeshFilters.Length; j++)
			{
				Vector3[] vertices = deformableMeshFilters[j].mesh.vertices;

				//Update Repair on saved game  
				if (originalMeshData == null) 
				{
					LoadOriginalMeshData ();
				}
				
				for (int n = 0; n < vertices.Length; n++) 
				{
					if ((originalMeshData[j].meshVerts[n] - vertices[n]).magnitude != 0) 
					{
						// Closes 2*deltaTime of the gap each frame, e.g. 4% at 0.02 s. The
						// approach never lands exactly, hence the distance threshold.
						vertices[n] = vertices[n] + ((originalMeshData[j].meshVerts[n] - vertices[n]) * (Time.deltaTime * 2));
					}


					if ((originalMeshData[j].meshVerts[n] - vertices[n]).magnitude >= minimumVertDistanceForDamagedMesh)
					{
						//Don't let the mesh go to sleep if a vertex still can be deformed (far from 0)
						sleep = false;
					}
				}
				
				deformableMeshFilters[j].mesh.vertices = vertices;
				deformableMeshFilters[j].mesh.RecalculateNormals();
				deformableMeshFilters[j].mesh.RecalculateBounds();
			}
			
			// Repair stops once every vertex is within the threshold.
			if (sleep)
			{
				repairNow = false;
			}
		}
	}

	struct originalMeshVerts
	{
		public Vector3[] meshVerts;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Ignores contactless or slow hits, e.g. relative speed 4 against the minimum of 5.
		if (collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < minimumCollisionForce)
			return;

		if (useDamage) {

			Vector3 relativeVelocity = collision.relativeVelocity; // Can use impact velocity instead

			// Removes impacts along the car's up axis. A contact normal parallel to up gives 0;
			// one 60° from up halves the velocity.
			relativeVelocity *= (1 - Mathf.Abs (Vector3.Dot (transform.up, collision.contacts [0].normal)));
			// 1 for a head-on hit along the normal, near 0 for a glancing one.
			float cos = Mathf.Abs (Vector3.Dot (collision.contacts [0].normal, relativeVelocity.normalized));

			if (relativeVelocity.magnitude * cos >= minimumCollisionForce) 
			{

				sleep = false;

				// Dent vector at the contact centre, e.g. 10 m/s with multiplier 1 gives 0.2
				// units.
				localVector = (transform.InverseTransformDirection (relativeVelocity) * (damageMultiplier / 50));

				//Update Repair on saved game  
				if (originalMeshData == null) {
					LoadOriginalMeshData ();
				}

				for (int i = 0; i < deformableMeshFilters.Length; i++) {
					// Index i must match between filters and snapshot; both come from the same
					// array order.
					DeformMesh (deformableMeshFilters [i].mesh, originalMeshData [i].meshVerts, collision, cos, deformableMeshFilters [i].transform, rot);
				}
			}
		}
	}

	// Vertex Manipulation function
	void DeformMesh (Mesh mesh, Vector3[] originalMesh, Collision collision, float cos, Transform meshTransform, Quaternion rot) {

		// Get mesh vertices
		Vector3[] vertices = mesh.vertices;

		// Process the collision points
		foreach (ContactPoint contact in collision.contacts) {

			// Convert collision point's world coordinates to local coords for deformation area
			Vector3 point = meshTransform.InverseTransformPoint (contact.point);

			// Traverse all mesh vertices
			for (int i = 0; i < vertices.Length; i++) {

				// Vertex in radius check
				if ((point - vertices [i]).magnitude < damageRadius) {

					// Calculating Vertices deformation
					vertices [i] += rot * ((localVector * (damageRadius - (point - vertices [i]).magnitude) / damageRadius)  * cos + (Random.onUnitSphere * (randomizeVertices / 500)));


					//Deformation limit Check
					if (maximumDamage > 0) {

						// E.g. a vertex 0.8 away with max 0.5 is pulled back to 0.5 along the same
						// direction.
						if ((vertices [i] - originalMesh [i]).magnitude > maximumDamage) {
							vertices [i] = originalMesh [i] + ((vertices [i] - originalMesh [i]).normalized * maximumDamage);
						}
					}
				}
			}

		}

		// Assign deformed vertices
		// Recalculate bounding volume
		mesh.vertices = vertices;
		mesh.RecalculateBounds ();
	}

}
