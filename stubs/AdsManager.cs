// Stand-in for the ad service: it shows no ad, and counts the interstitials asked for.
public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();
    public int interstitialsAsked;

    public void showInterstatial()
    {
        interstitialsAsked++;
    }
}
