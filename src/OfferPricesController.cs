/*
 * Fills the shop's price labels and discount percentages from the store's prices. For each plane
 * group it sums the individual item prices and compares that sum with the bundle price, to show
 * how much the bundle saves. A zero price counts as not yet loaded and becomes the sentinel −1,
 * which prints "Loading..." instead of a number. GetSymbol must run before any formatting, because
 * it also sets the symbol-position flag and the decimal and group separators that the number
 * format uses. Element 0 of each label array shows the summed or baseline total, and element 1
 * shows the bundle's own price.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

public class OfferPricesController : MonoBehaviour {

	public Text[] FullGameText;

	public Text[] ComercialPackText;

	public Text[] MilitaryPackText;

	public Text[] SpecialPackText;

	public Text[] CargoPackText;

	public Text[] PrivatePackText;

	public Text[] AllCityesPackText;

	public Text[] SubscribeText;

	/// <summary>
	/// These hold the per-group sums of individual prices, which serve as the baseline that each
	/// bundle price is measured against.
	/// </summary>
	private decimal FullGameCount;

	private decimal ComercialCount;
	private decimal MilitaryCount;
	private decimal SpecialCount;
	private decimal CargoCount;
	private decimal PrivateCount;
	private decimal AllCityesCount;
	private decimal SubscribeCount;


	private int count;

	/// <summary>
	/// Both separators are filled in by GetSymbol from a price string and then fed into the
	/// NumberFormatInfo.
	/// </summary>
	string separadorDeDecimal = string.Empty;
	string separadorDeMilhar = string.Empty;
	string SavedSymbol;

	public Text PercentTextFullGame;
	public Text PercentTextComercial;
	public Text PercentTextMilitary;
	public Text PercentTextSpecial;
	public Text PercentTextCargo;
	public Text PercentTextPrivate;
	public Text PercentTextCityes;
	public Text PercentSubscribe;
	public Text percentIOS;
	
	private decimal percentFullgame;
	private decimal percentComercial;
	private decimal percentMilitary;
	private decimal percentSpecial;
	private decimal percentCargo;
	private decimal percentPrivate;
	private decimal percentCityes;
	private decimal percentSubscribe;

	/// <summary>
	/// Set by GetSymbol to true when the currency symbol comes before the digits, which routes it
	/// into before rather than after.
	/// </summary>
	bool startwithsymbol;

	InAppManager inAppManager;

	public void Start()
	{
		UpdateOffers();
	}

	public void UpdateOffers()
	{
		// The store manager is looked up again on every call.
		inAppManager = FindObjectOfType<InAppManager>();
				string before = string.Empty;
				string after = string.Empty; 
				string loading = "Loading...";
				decimal IAP_PACK_COMMERCIALValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_COMMERCIAL);
				decimal IAP_PACK_MILITARYValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_MILITARY);
				decimal IAP_PACK_SPECIALValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_SPECIAL);
				decimal IAP_PACK_PRIVATEValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_PRIVATE);
				decimal IAP_PACK_CARGOValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_CARGO);
				decimal IAP_PACK_CITIESValue = inAppManager.GetPriceNumber(InAppManager.IAP_PACK_CITIES);
				decimal IAP_ALL_PRODUCTSValue = inAppManager.GetPriceNumber(InAppManager.IAP_ALL_PRODUCTS);
				decimal IAP_PREMIUM_RENTValue = inAppManager.GetPriceNumber(InAppManager.IAP_PREMIUM_SUBSCRIBE);


				// The currency symbol and number layout are taken from the first cargo plane's
				// price string.
				SavedSymbol = GetSymbol (inAppManager.GetItemPrice(InAppManager.planesCargo[0])).Replace(",",string.Empty);

				ComercialCount = MilitaryCount = SpecialCount = CargoCount = PrivateCount = AllCityesCount = 0;
				for(int i = 0; i < InAppManager.planesCommercial.Length; i++)
				{
					ComercialCount += inAppManager.GetPriceNumber(InAppManager.planesCommercial[i]);
			}
			
		for(int i = 0; i < InAppManager.planesMilitary.Length; i++)
				{
					MilitaryCount += inAppManager.GetPriceNumber(InAppManager.planesMilitary[i]);
				}
		
		for(int i = 0; i < InAppManager.planesSpecial.Length; i++)
				{
					SpecialCount += inAppManager.GetPriceNumber(InAppManager.planesSpecial[i]);
				}


				for(int i = 0; i < InAppManager.planesCargo.Length; i++)
				{
					CargoCount += inAppManager.GetPriceNumber(InAppManager.planesCargo[i]);
				}

				for(int i = 0; i < InAppManager.planesPrivate.Length; i++)
				{
					PrivateCount += inAppManager.GetPriceNumber(InAppManager.planesPrivate[i]);
				}

				for(int i = 0; i < InAppManager.IAP_PACK_CITIES.Length; i++)
				{
					AllCityesCount += inAppManager.GetPriceNumber(InAppManager.Cities[i]);
				}


				// The subscription is compared with twice its own price, so for a nonzero price
				// its discount always shows 50%.
				SubscribeCount = IAP_PREMIUM_RENTValue * 2;


				// Empty sums become −1 so that they print as loading, which also keeps these
				// divisors away from zero in checkPorcent.
				ComercialCount = ComercialCount == 0 ? -1 : ComercialCount;
				MilitaryCount = MilitaryCount == 0 ? -1 : MilitaryCount;
				SpecialCount = SpecialCount == 0 ? -1 : SpecialCount;
				CargoCount = CargoCount == 0 ? -1 : CargoCount;
				PrivateCount = PrivateCount == 0 ? -1 : PrivateCount;
				AllCityesCount = AllCityesCount == 0 ? -1 : AllCityesCount;

				// The full-game baseline adds every group sum plus one subscription price.
				FullGameCount = ComercialCount + MilitaryCount + PrivateCount + SpecialCount + CargoCount + AllCityesCount + inAppManager.GetPriceNumber(InAppManager.IAP_PREMIUM_SUBSCRIBE);
				FullGameCount = FullGameCount == 0 ? -1 : FullGameCount;

				IAP_PACK_COMMERCIALValue = IAP_PACK_COMMERCIALValue == 0 ? -1 : IAP_PACK_COMMERCIALValue;
				IAP_PACK_MILITARYValue = IAP_PACK_MILITARYValue == 0 ? -1 : IAP_PACK_MILITARYValue;
				IAP_PACK_SPECIALValue = IAP_PACK_SPECIALValue == 0 ? -1 : IAP_PACK_SPECIALValue;
				IAP_PACK_CARGOValue = IAP_PACK_CARGOValue == 0 ? -1 : IAP_PACK_CARGOValue;
				IAP_PACK_PRIVATEValue = IAP_PACK_PRIVATEValue == 0 ? -1 : IAP_PACK_PRIVATEValue;
				IAP_PACK_CITIESValue = IAP_PACK_CITIESValue == 0 ? -1 : IAP_PACK_CITIESValue;
				IAP_ALL_PRODUCTSValue = IAP_ALL_PRODUCTSValue == 0 ? -1 : IAP_ALL_PRODUCTSValue;
				IAP_PREMIUM_RENTValue = IAP_PREMIUM_RENTValue == 0 ? -1 : IAP_PREMIUM_RENTValue;

				// Percentages are computed from the sentinel-adjusted values; see checkPorcent.
				PercentTextComercial.text = checkPorcent(IAP_PACK_COMMERCIALValue,ComercialCount);
				PercentTextMilitary.text = checkPorcent(IAP_PACK_MILITARYValue,MilitaryCount);
				PercentTextSpecial.text = checkPorcent(IAP_PACK_SPECIALValue,SpecialCount);
				PercentTextCargo.text = checkPorcent(IAP_PACK_CARGOValue,CargoCount);
				PercentTextPrivate.text = checkPorcent(IAP_PACK_PRIVATEValue,PrivateCount);
				PercentTextCityes.text = checkPorcent(IAP_PACK_CITIESValue,AllCityesCount);
				PercentTextFullGame.text = checkPorcent(IAP_ALL_PRODUCTSValue,FullGameCount);
				PercentSubscribe.text = checkPorcent(IAP_PREMIUM_RENTValue,SubscribeCount);

				// The symbol is placed on whichever side GetSymbol detected.
				if (startwithsymbol) {
					before = SavedSymbol;
				} else {
					after = SavedSymbol;
				}

				// The format uses the detected separators. "N2" prints two decimals with grouping,
				// so 1234.5 becomes "1,234.50" when '.' is the decimal separator and ',' the group
				// separator.
				System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();  
				nfi.NumberDecimalSeparator = separadorDeDecimal;  
				nfi.NumberGroupSeparator = separadorDeMilhar;

				// Index 0 labels show the baseline totals.
				if (ComercialCount == -1) {
					ComercialPackText [0].text = loading;
				} else {
					ComercialPackText [0].text = before + ComercialCount.ToString ("N2", nfi) + after;
				}

				if (MilitaryCount == -1) {
					MilitaryPackText [0].text = loading;
				} else {
					MilitaryPackText [0].text = before + MilitaryCount.ToString ("N2", nfi) + after;
				}

				if (SpecialCount == -1) {
					SpecialPackText [0].text = loading;
				} else {
					SpecialPackText [0].text = before + SpecialCount.ToString ("N2", nfi) + after;
				}

				if (CargoCount == -1) {
					CargoPackText [0].text = loading;
				} else {
					CargoPackText [0].text = before + CargoCount.ToString ("N2", nfi) + after;
				}

				if (PrivateCount == -1) {
					PrivatePackText [0].text = loading;
				} else {
					PrivatePackText [0].text = before + PrivateCount.ToString ("N2", nfi) + after;
				}

				if (AllCityesCount == -1) {
					AllCityesPackText [0].text = loading;
				} else {
					AllCityesPackText [0].text = before + AllCityesCount.ToString ("N2", nfi) + after;
				}

				if (FullGameCount == -1) {
					FullGameText [0].text = loading;
				} else {
					FullGameText [0].text = before + FullGameCount.ToString ("N2", nfi) + after;
				}

				if (SubscribeCount == -1) {
					SubscribeText [0].text = loading;
				} else {
					SubscribeText [0].text = before + SubscribeCount.ToString ("N2", nfi) + after;
				}

				// Index 1 labels show the bundle's own price.
				if(IAP_PACK_COMMERCIALValue == -1) {
					ComercialPackText [1].text = loading;
				} else {
					ComercialPackText [1].text = before + IAP_PACK_COMMERCIALValue.ToString ("N2", nfi) + after;
				}

				if(IAP_PACK_MILITARYValue == -1) {
					MilitaryPackText [1].text = loading;
				} else {
					MilitaryPackText [1].text = before + IAP_PACK_MILITARYValue.ToString ("N2", nfi) + after;
				}	

				if(IAP_PACK_SPECIALValue == -1) {
				SpecialPackText [1].text = loading;
				} else {
					SpecialPackText [1].text = before + IAP_PACK_SPECIALValue.ToString ("N2", nfi) + after;
				}

				if(IAP_PACK_CARGOValue == -1) {
				CargoPackText [1].text = loading;
				} else {
					CargoPackText [1].text = before + IAP_PACK_CARGOValue.ToString ("N2", nfi) + after;
				}

				if(IAP_PACK_PRIVATEValue == -1) {
				PrivatePackText [1].text = loading;
				} else {
					PrivatePackText [1].text = before + IAP_PACK_PRIVATEValue.ToString ("N2", nfi) + after;
				}

				if(IAP_PACK_CITIESValue == -1) {
				AllCityesPackText [1].text = loading;
				} else {
					AllCityesPackText [1].text = before + IAP_PACK_CITIESValue.ToString ("N2", nfi) + after;
				}

				if(IAP_ALL_PRODUCTSValue == -1) {
				FullGameText [1].text = loading;
				} else {
					FullGameText [1].text = before + IAP_ALL_PRODUCTSValue.ToString ("N2", nfi) + after;
				}

				if(IAP_PREMIUM_RENTValue == -1) {
				SubscribeText [1].text = loading;
				} else {
					SubscribeText [1].text = before + IAP_PREMIUM_RENTValue.ToString ("N2", nfi) + after;
				}

				}

	/// <summary>
	/// Strips digits, commas and dots from the price string to leave the currency symbol, so
	/// "$1,234.99" gives "$". It then removes the symbol and checks the third character from the
	/// end: '.' means dot decimals with comma grouping, ',' means the reverse, and any other
	/// character leaves the separators as they were. Blank input returns empty without touching the
	/// flag or the separators.
	/// </summary>
	private string GetSymbol(string symbol){
		
		string resultado = string.Empty;
		
		if (symbol.Trim().Length == 0) {
			return string.Empty;
		}
		
		resultado = symbol;
		for (int i = 0; i < 10; i++){
			resultado = resultado.Replace(i.ToString(),string.Empty);
		}
		
		resultado = resultado.Replace(",", string.Empty).Replace(".", string.Empty).Trim();
		// The comparison is made after trimming. For example, "12,99 €" strips to "€" and does not
		// start with it, so the symbol goes after the number.
		startwithsymbol = symbol.Trim().StartsWith(resultado);
		
		System.GC.Collect();
		
		string n = symbol.Replace(resultado, string.Empty);
		// The remainder must be longer than 3 characters. For "1.99", index 1 holds '.', so dot
		// decimals are chosen.
		if (n.Length > 3) {
			char auxDecimal =  n[n.Length - 3];
			if(auxDecimal == '.'){
				separadorDeDecimal =  ".";
				separadorDeMilhar =  ",";
			}
			if(auxDecimal == ','){
				separadorDeDecimal  = ",";
				separadorDeMilhar =  ".";
			}
		}
		
		return resultado;	
	}
	
	/// <summary>
	/// Returns the saving as a whole percent: 100 − price × 100 / total. A bundle at 6 with items
	/// summing to 10 gives 6 × 100 / 10 = 60, shown as "40%". When both values are −1, the result
	/// is "0%".
	/// </summary>
	string checkPorcent(decimal priceNumber, decimal countTotal){
		
		decimal percentArmazenada = 0;
		
		string nPercentArmazenada = string.Empty;
		
		percentArmazenada = priceNumber*100/countTotal;
		percentArmazenada = 100 - percentArmazenada;
		nPercentArmazenada = percentArmazenada.RoundOff() +"%"; 
		
		return nPercentArmazenada;
	}
}

public static class ExtensionMethods
{
	
	/// <summary>
	/// Math.Round on a decimal rounds to the nearest integer, sending halves to the even neighbour:
	/// 12.5 gives 12 and 13.5 gives 14. Dividing and multiplying by 1 leaves the value unchanged.
	/// </summary>
	public static decimal RoundOff(this decimal i)
	{
		return System.Math.Round(i/1) * 1;
		
	}
	
}
