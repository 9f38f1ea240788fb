/*
 * Shows how many of one power-up type the player owns, and updates the text on each
 * PowerUpChangedEvent from the shared dispatcher while the object is enabled.
 */
using GameEvent;
using GameEvent.Contracts;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpShower : MonoBehaviour
{
    [SerializeField]
    private Text txtVolume;
    [SerializeField]
    private EPowerUp powerUp;

    private DG.Tweening.Tweener effectTweener;
    private EventDispatcher eventdispacher;

    public EPowerUp PowerUp
    {
        get { return powerUp; }
        set { powerUp = value; }
    }

    private void OnEnable()
    {
        // The dispatcher is fetched on the first enable and kept, so later enables reuse it.
        if (this.eventdispacher == null)
        {
            this.eventdispacher = Common.Utilities.Singleton<EventDispatcher>.Instance;
        }
        this.eventdispacher.AddListener<PowerUpChangedEvent>(Handler);
        this.ShowOwnedPowerUp();
    }
    
    private void Handler(PowerUpChangedEvent @event)
    {
        // A view-only event redraws this display whatever power-up it names.
        if (@event.JustUpdateView)
        {
            this.ShowOwnedPowerUp();
            return;
        }
        if (@event.PowerUp != this.powerUp)
        {
            return;
        }
        // A matching event with UpdateImediately set to false leaves the count unchanged until a
        // later event or the next enable.
        if (@event.UpdateImediately)
        {
            this.ShowOwnedPowerUp();
        }
    }

    private void ShowOwnedPowerUp()
    {
        // The count comes from the player's bought power-up data at each redraw.
        txtVolume.text = GameInit.Instance.GameDataManager.BoughtPowerUpData.GetPowerUpItemValue(this.powerUp).ToString();
    }

    private void OnDisable()
    {
        if (this.eventdispacher != null)
        {
            this.eventdispacher.RemoveListener<PowerUpChangedEvent>(Handler);
        } 
         
    }
}
