/*
 * Pulses the alpha of a UI sprite as a low-health warning during play, and hides it once the
 * player is dead or the game is over.
 */
using UnityEngine;

public class DeathFlash : MonoBehaviour
{
    public UISprite deadthSprite;
    private float a = 0;


    void Update()
    {
        if (UIManager.gameState == UIManager.GameState.run)
        {
            if (PlayerManager.playerHP <= 0)
            {
                deadthSprite.alpha = 0.0f;
            }
            else
            {
                if ((PlayerManager.playerHP < 20 && UIManager.shieldProp <= 0) || (PlayerManager.isDeathTip))
                {
                    // PingPong over Time.time*3 sweeps alpha from 0 to 1 and back every two thirds
                    // of a second; it shows when HP is under 20 with no shield prop, or when
                    // isDeathTip is set.
                    a = Mathf.PingPong(Time.time * 3, 1);
                    deadthSprite.alpha = a;
                }
                else
                {
                    deadthSprite.alpha = 0.0f;
                }
            }
        }
        else if (UIManager.gameState == UIManager.GameState.GameOver)
        {
            deadthSprite.alpha = 0f;
        }
    }
}
