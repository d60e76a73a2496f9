// Plain stand-in for the NGUI interface library's UIButton: its normal sprite is shown on the sprite of its own object.
public class UIButton : UIButtonColor
{
    private string mNormalSprite = string.Empty;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }
}
