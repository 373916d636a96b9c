// Stand-in for the Vuforia (QCAR) plug-in's camera and video background (not here): no camera; fixed 640x480 image in a 1024x512 texture, info available from the second query on.
using System.Collections.Generic;
using UnityEngine;

public interface IVideoBackgroundEventHandler
{
    void OnVideoBackgroundConfigChanged();
}

public struct Vec2I
{
    public int x, y;
    public Vec2I(int x, int y) { this.x = x; this.y = y; }
}

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
    List<IVideoBackgroundEventHandler> videoBgHandlers;

    List<IVideoBackgroundEventHandler> Handlers { get { return videoBgHandlers ?? (videoBgHandlers = new List<IVideoBackgroundEventHandler>()); } }

    // The plain camera reports its (fixed) configuration at once to a new handler.
    public void RegisterVideoBgEventHandler(IVideoBackgroundEventHandler handler)
    {
        if (handler == null || Handlers.Contains(handler)) return;
        Handlers.Add(handler);
        handler.OnVideoBackgroundConfigChanged();
    }

    public bool UnregisterVideoBgEventHandler(IVideoBackgroundEventHandler handler) { return Handlers.Remove(handler); }
}

public class QCARBehaviour : QCARAbstractBehaviour { }

public abstract class QCARRenderer
{
    public struct VideoTextureInfo
    {
        public Vec2I textureSize;
        public Vec2I imageSize;
    }

    static QCARRenderer instance;
    public static QCARRenderer Instance { get { return instance ?? (instance = new PlainRenderer()); } }

    bool asked;

    public bool DrawVideoBackground { get; set; } = true;

    public bool IsVideoBackgroundInfoAvailable()
    {
        bool available = asked;
        asked = true;
        return available;
    }

    public VideoTextureInfo GetVideoTextureInfo()
    {
        return new VideoTextureInfo { textureSize = new Vec2I(1024, 512), imageSize = new Vec2I(640, 480) };
    }

    public bool SetVideoBackgroundTexture(Texture2D texture, int nativeTextureID = 0) { return true; }

    sealed class PlainRenderer : QCARRenderer { }
}
