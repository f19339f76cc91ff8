/*
 * Shows the game-service connection state in a label five times a second and toggles the
 * connection on click. Checks run in the order no internet, connecting, connected, disconnected.
 */
using UnityEngine;

public class TORVOROGameCenterBtn : TORVOROCustomTimeRefreshScript
{

	public UILabel lState; 

    void Awake()
    {
        updateNumberPerSecond = 5f;
    }

    public override void customUpdate()
    {
        if (!TORVOROConst.isInternetConnection)
        {
			lState.text = "No internet connection";
			return;
        }
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTING)
        {
            lState.text = "Connecting...";
            return;
        }

		if (UM_GameServiceManager.Instance.IsConnected){
            lState.text = "Connected";
            return;
        }

        lState.text = "Disconnected";
    }

    public void onClickedButton()
    {
        if (!TORVOROConst.isInternetConnection)
        {
            lState.text = "No internet connection";
			return;
        }

        // Clicks during a pending connection attempt are ignored; otherwise a click connects when
        // disconnected and disconnects when connected.
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTING)
        {
            return;
        }

        if (!UM_GameServiceManager.Instance.IsConnected)
        {
            UM_GameServiceManager.Instance.Connect();
        }else{
            UM_GameServiceManager.Instance.Disconnect();
        }
    }
}
