/*
 * Holds read-only static constants for the asset bundle version, the build version strings and the
 * market version code.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

///어셋번들 버전.
public static class CurrentAssetBundleVersion
{
	public static readonly int AssetBundleVersion = 0;
}

///실제 빌드 버전.
public static class CurrentBundleVersion
{
	public static readonly string BundleVersion 		= "1.0.5.966";
	public static readonly string SvnRevision 			= "r19984 ";
}

///Market측에서 사용하는 버전코드.
public static class CurrentVersionCode
{
	public static readonly int VersionCode				= 105;
}
