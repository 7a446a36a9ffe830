/*
 * Stands in for the C# binding of the reward plug-in: it shows nothing and uses no network, it
 * only counts the calls. There is no reward service here, so the button stays INVISIBLE unless a
 * test sets giftizButtonState.
 */
public class GiftizBinding
{
	public enum GiftizButtonState
	{
		INVISIBLE,
		NAKED,
		BADGE,
		WARNING
	}

	public static GiftizButtonState giftizButtonState = GiftizButtonState.INVISIBLE;

	public static int onResumeCount;
	public static int buttonClickedCount;
	public static int missionCompleteCount;

	public static void onResume()
	{
		onResumeCount++;
	}

	public static void buttonClicked()
	{
		buttonClickedCount++;
	}

	public static void missionComplete()
	{
		missionCompleteCount++;
	}
}
