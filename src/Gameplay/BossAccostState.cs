/*
 * Boss state object for the accost phase whose update and transition methods do nothing; only
 * GotHit acts, handing the hit reaction to the BossController it was built with.
 */
namespace Gameplay
{
    public class BossAccostState : IBossState
    {
        BossController boss;

        public BossAccostState(BossController bossController)
        {
            this.boss = bossController;
        }

        public void Update()
        {

        }

        public void ToIdleState()
        {

        }

        public void ToAccostState()
        {

        }

        public void ToBackwardState()
        {

        }

        public void GotHit()
        {
            boss.MakeHitClip();
        }
    }
}
