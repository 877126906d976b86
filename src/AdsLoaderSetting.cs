/*
 * Plain data for the reward pages, read and written as XML by AdsLoaderManager.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class AdsLoaderSetting
{
	//you can set the default ads name here. whenever a level ads is called, it needs to find the related
	//ads first. if not found, it will find this ads.
	public string defaultAdsName = "LostCubes";

	//which level will have which ads.
	public List<AdsLoader> adsLoaderList = new List<AdsLoader>();

	//these level will not need to show reward.
	public List<int> skipAdsLoaderList = new List<int>();

	//text shown on the reward. including the header, title and body.
	public List<AdsSetting> adsSettings= new List<AdsSetting>();
}

/// <summary>
/// adsLoaderName must match a public field of AdsLoaderManager: a Transform[] when multiPage is
/// set, otherwise a Transform; pageNo is the first page shown.
/// </summary>
public class AdsLoader
{
	[XmlAttribute]
	public int level;

	[XmlAttribute]
	public string adsLoaderName;

	[XmlAttribute]
	public int pageNo;

	[XmlAttribute]
	public bool multiPage;
}

/// <summary>
/// Text for one page, matched on adsLoaderName and pageNo; the tags are keys for
/// XmlTaglocalization.
/// </summary>
public class AdsSetting
{
	[XmlAttribute]
	public string adsLoaderName;

	[XmlAttribute]
	public int pageNo;

	[XmlAttribute]
	public string headerTag;

	[XmlAttribute]
	public string titleTag;

	[XmlAttribute]
	public string bodyTag;
	
}
