/// <summary>
/// Shows on a TextMesh the frame rate averaged over each updateInterval of real time, plus managed
/// heap size, the fluid version and the particle count. Each frame adds the instantaneous rate 1 /
/// delta; when the interval runs out the mean is published and the counters reset.
/// </summary>
public class FPSCounter : UnityEngine.MonoBehaviour {
    public float updateInterval = 1.0f;
    private float fps = 15;

    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    float lastSample;
    int gotIntervals = 0;

    private UnityEngine.TextMesh m_textMesh; /**< reference to the text mesh component. */

    private void Start() {
        m_textMesh = GetComponent<UnityEngine.TextMesh>();

        if (!m_textMesh) {
            UnityEngine.Debug.LogError(name + " need a TextMesh attached to it.");
        }

        timeleft = updateInterval;
        lastSample = UnityEngine.Time.realtimeSinceStartup;
    }

    /**
     * Get the actual number of frames per second.
     */
    public float GetFPS() {
        return fps;
    }
    
    /**
     * true if all the values of FPS have been computed.
     */
    public bool HasFPS() {
        // The first intervals count as warm-up; this turns true only after the third completed
        // interval.
        return (gotIntervals > 2);
    }

    // Update is called once per frame
    private void Update() {
        ++frames;
        float currTime = UnityEngine.Time.realtimeSinceStartup;
        float delta = currTime - lastSample;
        lastSample = currTime;
        // Interval ended - update GUI text and start new interval
        timeleft -= delta;
        // Uses realtimeSinceStartup, so time scale does not affect the reading. Per-frame rates
        // are averaged: frames of 0.02 s and 0.04 s give (50 + 25) / 2 = 37.5 fps.
        accum += 1.0f / delta;

        if (timeleft <= 0.0) {
            // display two fractional digits (f2 format)
            fps = accum / frames;

            long totalMemory = System.GC.GetTotalMemory(false);
            // 1048576 bytes per MB.
            float totalMemoryMB = totalMemory / 1048576.0f;
            m_textMesh.text = fps.ToString("f2") + " fps\n" + totalMemoryMB.ToString("f2") + " MB";

            m_textMesh.text += "\nVersion " + FluidManager.ms_version + " Particle Count: " + FluidManager.GetInstance().FluidParticleCount;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
            ++gotIntervals;
        }
    }
}
