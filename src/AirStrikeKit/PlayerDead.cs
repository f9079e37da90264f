/*
 * Player death handler that schedules the GameManager's game-over screen, then runs the base death
 * behaviour from FlightOnDead.
 */
using UnityEngine;

namespace AirStrikeKit
{
    public class PlayerDead : FlightOnDead
    {

        // Use this for initialization
        void Start()
        {
        }

        public override void OnDead()
        {
            GameManager g = (GameManager)FindObjectOfType(typeof(GameManager));
            g.GameOver();
            base.OnDead();
        }
        void Gameover()
        {

        }
    }
}
