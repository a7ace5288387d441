/*
 * Scales its object uniformly from the audio source's live output. Start must run first to
 * allocate both 1024-entry buffers and record the starting x scale. Each frame, Update measures
 * loudness in decibels from the samples and finds the strongest frequency in the spectrum, adds
 * terms for both into curScale, and then decays it. It smooths the result through laggingScale and
 * adds half of that on top of the starting scale.
 */
using UnityEngine;

public class BeatVisualizer : MonoBehaviour
{
	/*
	 * A script that scales the object with the loudness and pitch of an audio source.
	 */
    public AudioSource audioSource;

    public float cutoff = 0.02f, pitchCutoff = 70.0f;
    public float dbCutoff;
	[Range(0, 24000)]
	public int lowerHz;
	[Range(0, 24000)]
	public int upperHz = 24000;

    private int sampleSize = 1024;
    private float refValue = 0.1f;
    private float curScale;
    private float origScale;

    private float laggingScale;

    private float[] spectrum;
    private float[] samples;

    // Use this for initialization
    void Start()
    {
        spectrum = new float[sampleSize];
        samples = new float[sampleSize];
        origScale = gameObject.transform.localScale.x;
        laggingScale = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        audioSource.GetOutputData(samples, 0);
        float sum = 0f;
        for (int i = 0; i < sampleSize; ++i)
        {
            sum += samples[i] * samples[i];
        }
        float rmsValue = Mathf.Sqrt(sum / sampleSize);
        // Decibels relative to refValue: an RMS of 0.1 gives 0 dB and 0.01 gives -20 dB. Silence
        // takes the log of zero, so the floor below keeps the value finite.
        float dbValue = 20.0f * Mathf.Log10(rmsValue / refValue);
        if (dbValue < -160)
        {
            dbValue = -160;
        }

        audioSource.GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);

        float maxV = 0.0f;
        int maxN = 0;
	    // The bounds treat 24000 Hz as the top of the 1024-bin spectrum, so lowerHz 1200 gives bin
	    // 51 (1024 * 0.05 = 51.2, truncated).
	    int minBounds = (int)(sampleSize * ((float)lowerHz / 24000));
	    int maxBounds = (int)(sampleSize * ((float)upperHz / 24000));
        for (int i = minBounds; i < maxBounds; ++i)
        { // find max
            float val = spectrum[i];
            if (val > maxV && val > cutoff)
            {
                maxV = val;
                maxN = i;
            }
        }
        float freqN = maxN;
        if (maxN > 0 && maxN < sampleSize - 1)
        {
            // interpolate index using neighbours
            var dL = spectrum[maxN - 1];
            var dR = spectrum[maxN + 1];
            freqN += 0.5f * (dR * dR - dL * dL);
        }

        // Converts the bin to Hz: bin 10 gives 10 * 24000 / 1024 = 234.375 Hz. If no bin beat
        // cutoff, maxN stays 0 and freq is 0.
        float freq = freqN * 24000 / sampleSize;

        if (dbValue > dbCutoff)
        {
            curScale += (dbValue / 30.0f);
        }

        if (freq > pitchCutoff)
        {
            curScale += 0.07f*(freq/100.0f);
        }

        // The decay keeps growth bounded: a constant per-frame addition a settles where c = 0.7(c
        // + a), about 2.33a.
        curScale *= 0.7f;

        laggingScale = Mathf.Lerp(laggingScale, curScale, 0.8f);
        float cS = laggingScale * 0.5f;
        gameObject.transform.localScale = new Vector3(origScale + (cS), origScale + (cS), origScale + (cS));
    }
}
