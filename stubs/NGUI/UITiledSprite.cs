// stand-in for NGUI 2.x UITiledSprite: a tiled sprite (derives from UISlicedSprite as in NGUI 2.x)
public class UITiledSprite : UISlicedSprite { }
