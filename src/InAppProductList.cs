/*
 * Keeps store product details in a static list shared across the app and supplies the fixed set of
 * product ids to query. GetPriceInfo looks up one id in ProductList, which other code must fill
 * first, and turns its micro-unit amount into a price; GetList only appends ids.
 */
using System.Collections.Generic;
public class InAppProductList  
{
	/// <summary>
	/// A static field shared by all callers; nothing in this class assigns it.
	/// </summary>
	public static ReceiptInfo Proudctreceipt;
	/// <summary>
	/// Starts empty; GetPriceInfo searches it by PID and takes the first match.
	/// </summary>
	public static List<ProductInfo> ProductList = new List<ProductInfo>();


	/// <summary>
	/// Results come back through the ref parameters; an unknown id yields currency "??" and price 0
	/// instead of an exception.
	/// </summary>
	public static void GetPriceInfo(string pid, ref string currency, ref float price)
	{
		// 일단 상품을 찾는다. 
		int index = ProductList.FindIndex(pinfo => { bool ret = true; return pid.Equals(pinfo.PID) == ret; });
		// 찾으면 
		if (index != -1)
		{
			currency = ProductList [index].CurrencyCode;
			// AmountMicros is a string in millionths of the currency unit: "4990000" parses to
			// 4990000 and divides to 4.99. float.Parse uses the current culture and throws on text
			// it cannot parse.
			price = float.Parse(ProductList [index].AmountMicros)/ 1000000.0f;
		}
		else		// 못찾으면 이상한 값을 넣는다.
		{
			currency = "??";
			price = 0.000000f;
		}
	}


	/// <summary>
	/// Appends 36 fixed ids without clearing the list, so the caller must pass a non-null list, and
	/// a second call adds every id again.
	/// </summary>
	public static void GetList(ref List<string> pidList)
	{
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.everyday");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade1");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade2");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.upgrade3");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.package1");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.package2");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.package3");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.goldbeginner");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubybeginner");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.special1");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.special2");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.100ruby");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.300ruby");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.500ruby");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.1000ruby");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage1");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage2");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.rubydoublepackage3");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.enhancepackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.weaponenhancepackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.armorenhancepackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.accessoryenhancepackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.blessofmasker");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage1");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage2");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.premiumrubypackage3");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby300");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby500");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby1000");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby3000");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby5000");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.ruby10000");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.growthpackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.actingpowerpackage");
        pidList.Add("com.ralratia.masquerade.android.google.global.normal.specialgoldpackage");
		pidList.Add("com.ralratia.masquerade.android.google.global.normal.augustlimitedpackage");
	}
}
