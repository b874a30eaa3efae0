/*
 * Samples frame timing and managed memory for an owner that must call Update once per frame; the
 * constructor starts the clock. Over each updateInterval it sums 1/deltaTime per frame, then
 * stores the average as Fps. The result is a mean of per-frame rates, not frames divided by
 * elapsed time.
 */
using UnityEngine;

public class FramerateCounter
{
	
	private float updateInterval = 1.0f; 
	
	private float usedMemory;
	
	private float accum = 0; 
	private int frames = 0;
	private float timeleft;
	private float lastSample; 
	private int gotIntervals = 0;
	private float fps = 15.0f;

	public FramerateCounter() 
	{ 
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	} 
	
	public float UpdateInterval{ get{ return updateInterval; } set{ updateInterval = value; }}
	public float Fps{ get{ return fps; } set{ fps = value; }}
	public float UsedMemory{ get{ return usedMemory; } set{ usedMemory = value; }}
	
	public void Update ()
	{ 
				// Increment frames 
				frames++; 
				
				// Get current time 
				float newTime = Time.realtimeSinceStartup;
				
				// Get elapsed time since last sample 
				float deltaTime = newTime - lastSample;
				lastSample = newTime; 
				
				// Decrement timeleft with elapsed time 
				timeleft -= deltaTime; 
				
				// Store acumulate frame time 
				accum += 1/deltaTime; 
				
				// End of sampling interval? 
				if ( timeleft <= 0.0 ) { 
					// Calculate frames over time 
					fps = accum/frames; 
					
					//Measure memory
					long usedMem = System.GC.GetTotalMemory(false);
					// Bytes reported by the garbage collector, divided by 1048576 to give
					// megabytes.
					usedMemory =  usedMem/1048576.0f;
					
					// Start over sampling again. 
					timeleft = updateInterval; 
					
					// Empty accumulated frame time for the next sample 
					accum = 0.0f; 
					frames = 0; 
					gotIntervals++; 
				} 		
	}
}
