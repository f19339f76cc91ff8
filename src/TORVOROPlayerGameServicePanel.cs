/*
 * Refreshes five times a second on unscaled time by rerunning onShowUpdate, which writes the
 * connection state and switches between the connected and disconnected views. The connected view
 * fills the username on every tick but builds the player photo sprite only once per connection.
 * Showing the disconnected view clears that flag, so the next connection rebuilds the sprite.
 */
using UnityEngine;

public class TORVOROPlayerGameServicePanel : TORVOROCustomTimeRefreshGUIScript
{
    public UI2DSprite ivPlayerImage;
    public UILabel tvPlayerName;	
    public UILabel tvConnState;
	public GameObject viewConnected;
	public GameObject viewDisconnected;
	
    private bool alreadyCreated = false;
	
    /// <summary>
    /// Both views start hidden until the first refresh picks one.
    /// </summary>
    void Awake(){
		
        if(viewConnected != null)
            viewConnected.SetActive(false);
        if(viewDisconnected != null)
            viewDisconnected.SetActive(false);
		
        updateNumberPerSecond = 5f;
    }
	
	public override void customUpdate()
    {
        onShowUpdate();
    }
    
    public override void onShowUpdate()
    {
        if (tvConnState != null)
            tvConnState.text = TORVORO.instance().getConnectionState().ToString();

        if (TORVORO.instance().isPlayerConnected())
        {
            onShowConnectedView();
        }
        else
        {
            onShowDisconnectedView();
        }
    }
    
    public virtual void onShowDisconnectedView()
    {
        if (viewConnected != null)
            viewConnected.SetActive(false);
        if (viewDisconnected != null)
            viewDisconnected.SetActive(true);

        alreadyCreated = false;
    }

    public virtual void onShowConnectedView()
    {
        if (viewConnected != null)
            viewConnected.SetActive(true);
        if (viewDisconnected != null)
            viewDisconnected.SetActive(false);

        try
        {
            //fill text and image
            tvPlayerName.text = TORVORO.instance().getUsername();

            if (alreadyCreated)
                return;

            // A missing photo leaves alreadyCreated false, so the sprite is retried on the next
            // tick.
            if (UM_GameServiceManager.Instance.Player.SmallPhoto == null)
                return;

            // The sprite covers the whole texture with a centred pivot.
            ivPlayerImage.sprite2D = Sprite.Create(UM_GameServiceManager.Instance.Player.SmallPhoto, new Rect(0f, 0f, UM_GameServiceManager.Instance.Player.SmallPhoto.width, UM_GameServiceManager.Instance.Player.SmallPhoto.height), new Vector2(0.5f, 0.5f));
            alreadyCreated = true;
        }
        catch (System.Exception e)
        {
            // Any exception while filling is logged, and the connected view stays shown.
            Debug.LogException(e);
        }
    }
	
}
