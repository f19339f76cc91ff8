using UnityEngine;

public class TORVOROGuiShopPanel : TORVOROGuiPanelInterface
{
	public GameObject viewNormal;
	public GameObject viewForNoInternet;
	
	/// <summary>
	/// Both branches start the asynchronous check, which can switch views again once the result is
	/// known.
	/// </summary>
	public override void onShowUpdate()
    {
        if (!TORVOROConst.isInternetConnection)
        {
			//load no internet
			viewNormal.SetActive(false);
			viewForNoInternet.SetActive(true);
			
			checkInternetForShop();
		}
		else
        {
			//load shop
			viewNormal.SetActive(true);
			viewForNoInternet.SetActive(false);
			
			checkInternetForShop();
		}
    }
	
	/// <summary>
	/// The check runs on TORVOROThread; the second callback updates the views from the refreshed flag.
	/// Nothing is done without an TORVORO instance.
	/// </summary>
	public void checkInternetForShop(){
		
		if(TORVORO.instance() == null)
			return;
		
		TORVOROThread.onStart(TORVORO.instance(), ()=>{
			TORVORODataRequestUtils.checkInternetConnection();
		}, ()=>{
			if(!TORVOROConst.isInternetConnection){
				if(viewNormal.activeSelf){
					viewNormal.SetActive(false);
				}
				
				viewForNoInternet.SetActive(true);
			}else{
				if(viewNormal != null && !viewNormal.activeSelf){
					viewNormal.SetActive(true);
				}
				
				viewForNoInternet.SetActive(false);
			}
		});
		
	}
}
