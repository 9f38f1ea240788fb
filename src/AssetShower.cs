/*
 * Shows one asset amount, chosen in the inspector, in a UI text and keeps it current through the
 * shared event dispatcher. While the object is enabled it listens for change events and warning
 * events. A change event redraws the text from the player's in-game asset data, and a warning
 * event flashes the text red. The dispatcher is cached in Awake, so OnEnable depends on Awake
 * having run first; OnDisable removes both listeners.
 */
using System;
using DG.Tweening;
using GameEvent;
using GameEvent.Contracts;
using UnityEngine;
using UnityEngine.UI;

public class AssetShower : MonoBehaviour
{
    [SerializeField]
    private Text txtAsset;
    [SerializeField]
    private AssetId assetId;

    /// <summary>
    /// Holds the running warning flash so that a new warning can stop it before starting another.
    /// </summary>
    private DG.Tweening.Tweener effecTweener;
    private EventDispatcher eventDispatcher;

    private void Awake()
    {
        this.eventDispatcher = Common.Utilities.Singleton<EventDispatcher>.Instance;
    }

    private void OnEnable()
    {
        this.eventDispatcher.AddListener<AssetChangedEvent>(OnAssetChangedHandler);
        this.eventDispatcher.AddListener<AssetInvaidWarning>(AssetInvaidWarningHandler);
        this.ShowAsset();
    }

    /// <summary>
    /// Warnings for other assets are ignored, so only the matching display flashes.
    /// </summary>
    private void AssetInvaidWarningHandler(AssetInvaidWarning @event)
    {
        if (@event.AssetId == this.assetId)
        {
            this.DoTextWarningColorEffect();
        }
    }

    private void OnAssetChangedHandler(AssetChangedEvent @event)
    {
        // A view-only event redraws this display whatever asset it names, so one event can refresh
        // every asset shower at once.
        if (@event.JustUpdateView)
        {
            this.ShowAsset();
            return;
        }
        if (@event.AssetId != this.assetId)
        {
            return;
        }
        // When UpdateImediately is false, a matching event leaves the text unchanged until a later
        // event or the next enable.
        if (@event.UpdateImediately)
        {
            this.ShowAsset();
        }
    }

    /// <summary>
    /// Reads the live value on every call instead of caching it, so the text always reflects the
    /// data at the moment of the redraw.
    /// </summary>
    private void ShowAsset()
    {
        switch (this.assetId)
        {
            case AssetId.GOLD_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Gold.ToString();
                break;
            case AssetId.STAMINA_ID:
                // Stamina and chip show as current over maximum; for example, 3 stamina with a
                // maximum of 5 reads "3/5".
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Stamina + "/" + GameConfig.MAX_STAMINA;
                break;
            case AssetId.DOGBONE_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial.ToString();
                break;
            case AssetId.FIRETAIL_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial.ToString();
                break;
            case AssetId.HEADSTONE_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial.ToString();
                break;
            case AssetId.HOTDOG_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial.ToString();
                break;
            case AssetId.ICESTONE_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial.ToString();
                break;
            case AssetId.CHIP_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Chip + "/" + GameConfig.MAX_CHIP;
                break;
            case AssetId.GEM_ID:
                this.txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Gem.ToString();
                break;
            // An AssetId with no case here throws, so each new asset id needs its own case before
            // it is assigned to a shower.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnDisable()
    {
        if (this.eventDispatcher != null)
        {
            this.eventDispatcher.RemoveListener<AssetChangedEvent>(OnAssetChangedHandler);
            this.eventDispatcher.RemoveListener<AssetInvaidWarning>(this.AssetInvaidWarningHandler);
        } 
    }

    /// <summary>
    /// Stops any flash still running and resets the text to white first, so repeated warnings
    /// restart the effect instead of stacking tweens.
    /// </summary>
    private void DoTextWarningColorEffect()
    {
        if (this.effecTweener != null)
        {
            this.effecTweener.Kill();
            this.txtAsset.color = Color.white;
        }
        // The tween goes to red in 0.05 s and runs 5 yoyo loops (about 0.25 s in all). White to
        // red, red to white, and so on, ends on red after the fifth loop, so OnComplete sets white
        // again.
        this.effecTweener = this.txtAsset.DOColor(Color.red, 0.05f).SetLoops(5, DG.Tweening.LoopType.Yoyo).OnComplete(() =>
        {
            this.txtAsset.color = Color.white;
        });
    }
}
