/*
 * Dialog with an OK button, a text item and an image item. Clicking OK runs base handling and then
 * sends the message name set by SetMessageParams to its target, with a null argument and no
 * receiver required.
 */
using UnityEngine;





public class UiTreasureChestDB : UiInterface
{

    public GameObject _MessageObject;
    public string _OKMessage = "";

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        
        if ( item.GetName() == "OKBtn" )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage(_OKMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }

    }
    public void SetMessageParams( GameObject inTarget, string inMsg )
    {
        _MessageObject = inTarget;
        _OKMessage = inMsg;
    }

    /// <summary>
    /// Expects the items OKBtn, TxtDialog and CenterPoint to exist, since each FindItem result is
    /// used directly.
    /// </summary>
    public void SetItemVisibility( bool inOKBtn, bool inText, bool inImage )
    {
        UiItem item;
        item = FindItem( "OKBtn" );
        item.SetVisibility( inOKBtn );
        item = FindItem( "TxtDialog" );
        item.SetVisibility( inText );
        item = FindItem( "CenterPoint" );
        item.SetVisibility( inImage );
    }

    public void SetText( string inText )
    {
        UiText txt = ( UiText )FindItem( "TxtDialog" );
        txt.SetText( inText );
    }

    public void SetImage( Texture inImg )
    {
        UiItem item = FindItem( "CenterPoint" );
        item.SetTexture( inImg );
    }

}
