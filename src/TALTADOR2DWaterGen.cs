using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Spawns up to ParticlesCount copies of WaterTemplate around this position, one every 200 ms, and
/// can then push them with random forces.
/// </summary>
public class TALTADOR2DWaterGen : MonoBehaviour
{
	public int ParticlesCount = 200;
	public GameObject WaterTemplate;
	public bool firstInit;
	public int rand = 10;
	public bool AddRandomForce;
	public Vector3 MinRandomForce = new Vector3(0, 0, 0);
	public Vector3 MaxRandomForce = new Vector3(0, 0, 0);
	private Stopwatch timer = new Stopwatch();
	private int currentCount;
	List<GameObject> particles = new List<GameObject>();
	// Use this for initialization
	void Start ()
	{		
		// The template goes into the list too, so DestroyWaterObjects also hides the template.
		particles.Add(WaterTemplate);
		var colliders = WaterTemplate.GetComponents<SphereCollider>();
		foreach(var col in colliders)
		{
			col.enabled = true;
			col.rigidbody.velocity = new Vector3(0,0,0);
		}
	}

	public void DestroyWaterObjects()
	{
		foreach(var item in particles)
		{
			// The template is hidden, not destroyed, so a later create can copy it again.
			if(item == WaterTemplate)
				item.SetActive(false);
			else
				Destroy(item);	
		}
		// Clearing drops references to objects that were destroyed; a later create starts over.
		particles.Clear();
		particles.Add(WaterTemplate);
		currentCount = 0;
	}

	void FixedUpdate ()
	{
		if(firstInit)
		{
			WaterTemplate.SetActive(true);
			if(!timer.IsRunning)
				timer.Start();

			if(currentCount < ParticlesCount)
			{
				// One particle per 200 ms, so 200 particles take about 40 seconds.
				if(timer.ElapsedMilliseconds < 200)
				   return ;
				timer.Reset();
				// The int overload of Random.Range excludes the maximum, so offsets fall in
				// -rand..rand-1 on x and y.
				var newParticle = (GameObject)Instantiate(WaterTemplate, transform.position + new Vector3(Random.Range(-rand, rand), Random.Range(-rand, rand), 0), new Quaternion());
				
				var colliders = newParticle.GetComponents<SphereCollider>();
				
				foreach(var col in colliders)
				{
					col.enabled = true;
					col.rigidbody.velocity = new Vector3(0,0,0);
				}

				particles.Add(newParticle);
				currentCount++;
			}
			else
			{
				// Spawning ends here, and the random-force branch takes over on later steps.
				firstInit = false;
				timer.Stop();
			}
		}
		else
		{
			if(AddRandomForce)
			{
				foreach(var item in particles)
				{
					// VelocityChange ignores mass, so every particle gets the same random range of
					// speed change.
					item.rigidbody.AddForce(new Vector3(Random.Range(MinRandomForce.x, MaxRandomForce.x), Random.Range(MinRandomForce.y, MaxRandomForce.y), Random.Range(MinRandomForce.z, MaxRandomForce.z)), ForceMode.VelocityChange);
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
