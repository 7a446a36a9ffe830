/*
 * Stands in for the C# binding of the ad plug-in: it shows nothing and uses no network, it only
 * counts the calls.
 */
public class AdBuddizBinding
{
	public static int showAdCount;

	public static void showAd()
	{
		showAdCount++;
	}
}
