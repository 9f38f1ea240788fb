/*
 * Event message naming one asset whose on-screen display should flash a warning.
 */
using GameEvent.Contracts;
using UnityEngine;

public class AssetInvaidWarning : IGameEvent 
{
    public AssetId AssetId { get; set; }

    public AssetInvaidWarning(AssetId assetId)
    {
        this.AssetId = assetId;
    }
}
