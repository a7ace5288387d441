// Stand-in for the native "rate this app" plugin: there is no store here, so it never asks.
public static class ReviewRequestPlugin
{
	public static bool ShouldAskForReview() => false;

	public static void AskForReview() { }
}
