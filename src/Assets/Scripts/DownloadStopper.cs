using UnityEngine;

public class DownloadStopper : MonoBehaviour
{

    public GameObject[] downloadingBanners; // put the GameObjects here that have the PromoBanner script attached. We've to call .StopDownload ourselves

    /// <summary>
    /// A null or empty array, null entries and entries without PromoBanner are all skipped.
    /// </summary>
    public void StopDownloads()
    {
        if (downloadingBanners != null && downloadingBanners.Length > 0)
        {
            for (int i = 0; i < downloadingBanners.Length; i++)
            {
                if (downloadingBanners[i] != null)
                {
                    PromoBanner tempPro = downloadingBanners[i].GetComponent<PromoBanner>();
                    if (tempPro)
                    {
                        tempPro.StopDownloads();
                    }
                }
            }
        }
    }
}
