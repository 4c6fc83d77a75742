/*
 * Stands in for Adunion4Unity, the ad and payment SDK's Unity bridge. AdandPayInit does nothing:
 * there is no SDK to start here.
 */
public class Adunion4Unity
{
	private static Adunion4Unity instance = new Adunion4Unity();

	public static Adunion4Unity Instance
	{
		get { return instance; }
	}

	public void AdandPayInit()
	{
	}
}
