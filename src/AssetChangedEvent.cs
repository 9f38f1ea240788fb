/*
 * Event message saying one asset amount changed. Its flags tell listeners either to refresh now or
 * just to redraw every asset display, whatever asset it names.
 */
using GameEvent.Contracts;
using UnityEngine;

public class AssetChangedEvent : IGameEvent
{
    public AssetId AssetId { get; set; }
    public bool UpdateImediately { get; set; }
    public bool JustUpdateView { get; set; }

    public AssetChangedEvent(AssetId assetId, bool updateImediately = true, bool justUpdateView = false)
    {
        this.AssetId = assetId;
        this.UpdateImediately = updateImediately;
        this.JustUpdateView = justUpdateView;
    }
}
