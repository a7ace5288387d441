// Stand-in for the engine's AudioSource: there is no audio device; it gives back the samples the host set (silence unless set).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		/// <summary>Host side: what GetOutputData and GetSpectrumData copy out (zeros past the end or when null).</summary>
		public float[] outputData, spectrumData;

		public void GetOutputData(float[] samples, int channel) => Fill(samples, outputData);
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Fill(samples, spectrumData);

		static void Fill(float[] into, float[] from)
		{
			for (int i = 0; i < into.Length; i++) into[i] = from != null && i < from.Length ? from[i] : 0f;
		}
	}

	public enum FFTWindow { BlackmanHarris = 5 }
}
