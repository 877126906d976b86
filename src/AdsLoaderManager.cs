/*
 * Fills the reward pages shown between levels with a prefab chosen by level. Start loads
 * AdsLoaderSetting from the user file, falling back to the app file. Each configured page name is
 * resolved by reflection to the public Transform or Transform[] field of that name. InitializeAds
 * instantiates the chosen page under the loader's ContentGrp as a child named Ads and applies
 * localized header, title and body text. InitNextPage later replaces that child with the next page
 * of a multi-page set, using the entry and page index that InitializeAds stored.
 */
using System;
using System.Reflection;
using UnityEngine;

//this class manages the reward pages for different level.

public class AdsLoaderManager : MonoBehaviour
{
	public static AdsLoaderManager inst;

	public AdsLoaderSetting setting;

	public Transform[] Tip;
	public Transform LostCubes;
	public Transform Offer;

	/// <summary>
	/// Page index of the shown page, used to find its text; set by InitializeAds from the entry's
	/// pageNo and advanced by InitNextPage for a multi-page set.
	/// </summary>
	private int currentPage;
	private Transform defaultAds;
	private AdsLoader currentAdsSetting;

	private void Start()
	{
		inst = this;
		Load();

		//set defaultAds from setting
		try
		{
			// GetField returns null for an unknown name, so GetValue throws and the catch falls
			// back to LostCubes.
			defaultAds = GetType().GetField(setting.defaultAdsName)
				.GetValue(this) as Transform;
		}
		catch
		{
			//if cannot find default ads, then use Lost cube?
			defaultAds = LostCubes;
		}


	}

	public bool IsAdsNeeded(int levelId)
	{
		// True unless the level is listed in skipAdsLoaderList.
		return !setting.skipAdsLoaderList.Exists(m => m == levelId);
	}

    public bool IsShowTipOfTheDay(int levelId)
    {
        bool isFound = false;

        if (setting != null && setting.adsLoaderList.Find(m => m.level == levelId) != null)
        {
            isFound = true;
        }

        return isFound;
    }

	public void InitializeAds(int levelId, Transform adsLoader, Button nextButton)
	{
		
		Transform content = null;
		Transform ads = null;

		AdsLoader adsSetting = setting.adsLoaderList.Find(m => m.level == levelId);
		if (adsSetting != null)
		{
			currentAdsSetting = adsSetting;
			
			try
			{
				// A failed reflection lookup or an out-of-range page index throws, and the catch
				// then uses defaultAds.
				if (adsSetting.multiPage)
				{
					Transform[] packs = GetType().GetField(adsSetting.adsLoaderName).GetValue(this) as Transform[];
					// Multi-page entries start at their configured pageNo, so pageNo 2 shows
					// Tip[2].
					currentPage = adsSetting.pageNo;
					content = packs[currentPage];
				}
				else
				{
					currentPage = adsSetting.pageNo;
					content = GetType().GetField(adsSetting.adsLoaderName).GetValue(this) as Transform;
				}
			}
			catch
			{
				content = defaultAds;
			}

			//instantiate new ads
			ads = Instantiate(content, Vector3.zero, Quaternion.identity) as Transform;
		}
		else
		{
			//no setting found, so assume the the lostcube is used for ads
			content = adsLoader;
		}

		if (ads != null)
		{

			// Prefabs without a ButtonDownload child keep their label unchanged.
			Transform buttonDownload = ads.FindChild("ButtonDownload");
			if(buttonDownload != null)
			{
				tk2dTextMesh tm = buttonDownload.FindChild("Anim").FindChild("Text").GetComponent<tk2dTextMesh>();
				tm.text = Localization.T("Download").ToUpper();
				tm.Commit();
			}
			ads.parent = adsLoader.FindChild ("ContentGrp").transform;
			ads.transform.localPosition = Vector3.zero;
			ads.transform.localScale = Vector3.one;
			// InitNextPage finds this child by the name Ads and destroys it before adding the next
			// page.
			ads.name = "Ads";
		}

		if(adsSetting != null)
		{
			//modify the text
			AdsSetting adsText = setting.adsSettings.Find( m => m.adsLoaderName == adsSetting.adsLoaderName 
			                                               && m.pageNo == currentPage);
			// Text comes from the AdsSetting matching both the loader name and the current page;
			// an empty localization keeps the prefab's own text, and all text is uppercased.
			if(adsText != null)
			{

				string tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.headerTag); 
				if(!string.IsNullOrEmpty( tagString))
				{
					// The header goes to TopPlank/Text, the title to Text and the body to Text2 in
					// the page prefab.
					tk2dTextMesh tm = ads.FindChild("TopPlank").FindChild("Text").GetComponent<tk2dTextMesh>();
					tm.text = tagString.ToUpper();
					tm.Commit();
				}

                tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.titleTag);
				if(!string.IsNullOrEmpty( tagString))
				{
					tk2dTextMesh tm = ads.FindChild("Text").GetComponent<tk2dTextMesh>();
					tm.text = tagString.ToUpper();
					tm.Commit();
				}

                tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.bodyTag);
				if(!string.IsNullOrEmpty( tagString))
				{
					tk2dTextMesh tm = ads.FindChild("Text2").GetComponent<tk2dTextMesh>();
					tm.text = tagString.ToUpper();
					tm.Commit();
				}
			}
		}
	}

	public Button InitNextPage(Transform adsLoader)
	{
        //doesnt need to check if level is setted ads so
        if (adsLoader == null)
        {
            return null;
        }

		Transform content = null;
		
		// A single-page entry, no current entry or a failed lookup leaves the shown page as it is.
		try
		{	
			if(currentAdsSetting != null && currentAdsSetting.multiPage)
			{
				Transform[] packs = GetType().GetField(currentAdsSetting.adsLoaderName).GetValue(this) as Transform[];
				// Wraps to the first page after the last one: with three pages, 0 goes to 1, then
				// 2, then back to 0.
				if(currentPage >= packs.Length - 1)
				{
					currentPage = 0;
				}
				else
				{
					currentPage++;
				}

				content = packs[currentPage];
			}
			else
			{
				//there is only one page, no another page can be got. return null;
				return null;
			}
		}
		catch
		{
			return null;
		}
		
		Transform contentGrp = adsLoader.FindChild("ContentGrp");

		if (contentGrp != null)
		{
			
			Transform Ads = contentGrp.FindChild("Ads");
			if(Ads != null)
			{
				// Destroy takes effect at the end of the frame, so the old and new Ads children
				// both exist until then.
				Destroy(Ads.gameObject);
			}

			Transform ads = Instantiate(content, Vector3.zero, Quaternion.identity) as Transform;
			ads.parent = adsLoader.FindChild ("ContentGrp").transform;
			ads.transform.localPosition = Vector3.zero;
			ads.transform.localScale = Vector3.one;
			ads.name = "Ads";
			
			//modify the text
			AdsSetting adsText = setting.adsSettings.Find( m => m.adsLoaderName == currentAdsSetting.adsLoaderName 
			                                               && m.pageNo == currentPage);
			// Without matching text, the new page keeps the prefab's text.
			if (adsText == null)
			{
				return null;
			}

            string tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.headerTag);
			if(!string.IsNullOrEmpty(tagString))
			{
				tk2dTextMesh tm = ads.FindChild("TopPlank").FindChild("Text").GetComponent<tk2dTextMesh>();
				tm.text = tagString.ToUpper();
				tm.Commit();
			}

            tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.titleTag);
			if(!string.IsNullOrEmpty(tagString))
			{
				tk2dTextMesh tm = ads.FindChild("Text").GetComponent<tk2dTextMesh>();
				tm.text = tagString.ToUpper();
				tm.Commit();
			}

            tagString = XmlTaglocalization.GetLocalizationTextFromTag(adsText.bodyTag);
			if(!string.IsNullOrEmpty(tagString))
			{
				tk2dTextMesh tm = ads.FindChild("Text2").GetComponent<tk2dTextMesh>();
				tm.text = tagString.ToUpper();
				tm.Commit();
			}
		}
		
		return null;
	}

	/// <summary>
	/// An empty result from a file read counts as missing; if neither file is found, the defaults
	/// from AdsLoaderSetting are used.
	/// </summary>
	public void Load()
    {
        //get local file
        string adsLoaderSetting = FileManager.LoadUserFile("AdsLoaderSetting.xml");

        if (adsLoaderSetting == string.Empty)
        {
            //get app
            adsLoaderSetting = FileManager.LoadAppFile("AdsLoaderSetting.xml");

            if (adsLoaderSetting == string.Empty)
            {
                //still not found, then create new.
                setting = new AdsLoaderSetting();
                return;
            }

        }

        setting = XML.DeserializeObject<AdsLoaderSetting>(adsLoaderSetting);

    }

	public void Save()
	{
		string saveContent = (setting != null) ? XML.SerializeObject<AdsLoaderSetting>(setting) : XML.SerializeObject<AdsLoaderSetting>(new AdsLoaderSetting());
		// Written to the user file, which Load reads before the app file.
		FileManager.SaveUserFile("AdsLoaderSetting.xml", saveContent, false, string.Empty, null, false);
	}
}
