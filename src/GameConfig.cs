/*
 * Fixed tuning values for caps, starting balances, spin refresh limits and cost, and chip gain per
 * purchase; SPIN_REFRESH_TIME is 60 × 60 = 3600 seconds.
 */
using UnityEngine;

public class GameConfig 
{
    public const int MAX_CHIP = 10;
    public const int MAX_STAMINA = 5;

    public const int INIT_GOLD = 1000;
    public const int INIT_STAMINA = 5;
    public const int INIT_CHIP = 10;
    public const int INIT_GEM = 100;

    public const int MAX_SPIN_REFRESH = 5;
    public const int SPIN_REFRESH_GEM_COST = 50;
    public const int SPIN_REFRESH_TIME = 60 * 60; //in second
    
    public const int IAP_CHIP_GAIN = 10;
}
