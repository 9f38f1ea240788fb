/*
 * Event message saying that a power-up count changed. Its flags tell listeners to refresh now or
 * to redraw every power-up display, whatever type it names.
 */
using GameEvent.Contracts;
using UnityEngine;

public class PowerUpChangedEvent : IGameEvent
{
    public EPowerUp PowerUp { get; set; }
    public bool UpdateImediately { get; set; }
    public bool JustUpdateView { get; set; }

    public PowerUpChangedEvent(EPowerUp powerUp, bool updateImediately = true, bool justUpdateView = false)
    {
        this.PowerUp = powerUp;
        this.UpdateImediately = updateImediately;
        this.JustUpdateView = justUpdateView;
    }
}
