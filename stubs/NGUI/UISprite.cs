// Plain stand-in for the NGUI interface library's UISprite: keeps the name of the atlas sprite it shows.
public class UISprite : UIBasicSprite
{
    private string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
