/*
 * Opens a URL and, unless told not to, reports it to analytics as a visited link.
 */
using UnityEngine;

public class ApplicationHelper
{
	public ApplicationHelper()
	{
	}

    public static void OpenURL(string url, bool sendAnalyticEvent = true)
    {
        Application.OpenURL(url);
        if (sendAnalyticEvent)
        {
			AnalyticsHelper.getInstance().VisitLink(url);
        }
    }
}
