/*
 * Shows one player's result in a score box. Show fills the symbol, frame and answer colour from
 * the player and resets the stars and score-add widgets. SetDisplay then switches the answer,
 * stars and points parts on or off from a flag mask. Stars and the added-points widget appear only
 * for a player whose IsRight is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.Core.Data;


namespace Jalvanor.Parakeet.Utils
{
    public class PlayerScoreUtil : IUIElement
    {
        /// <summary>
        /// Bit flags meant to be combined. For example, POINTS | STARS = 5 shows the score and
        /// stars and hides the answer. NEWPOINTS can only show the score-add widget; it never hides
        /// it.
        /// </summary>
        public enum DisplayComponent
        {
            NONE        = 0,        // 00000
            POINTS      = 1,        // 00001;
            NEWPOINTS   = 2,        // 00010; 
            STARS       = 4,        // 00100;
            ANSWER      = 8         // 01000;
        };

        public Image symbol, // turtle head/beak
                     boxFrame; // box frame
        public GameObject answerObj; // box inner  
        public GameObject textObj; // news score text
        public StarsUtil stars; // show gold or silver stars background
        public AddScoreUtil scoreAdd; // animated additional pts

        /// <summary>
        /// Show returns early with a warning when this is null. SetDisplay with a non-NONE mask,
        /// and ToggleStars with enable true, read it without a check.
        /// </summary>
        [HideInInspector]
        public Player player;

        public PlayerScoreUtil () {}
        
        /// <summary>
        /// Each missing widget reference is logged and skipped without stopping the rest; only a
        /// missing player ends the call early. The answer colour changes only when the player gave
        /// an answer.
        /// </summary>
        public override void Show (bool forceShow = false) 
        {
            if ( player == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : " + gameObject.name + " missing player indicator.");
                
                return;
            }

            if ( symbol == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : Cannot set player " + player.id + "'s symbol on " + gameObject.name + " since no reference to it.");
            }
            else
            {
                symbol.sprite = player.indicator.GetComponent<Image>().sprite;
            }

            if ( boxFrame == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : Cannot set player " + player.id + "'s frame color on " + gameObject.name + " since no reference to it.");
            }
            else
            {
                boxFrame.color = player.indicator.playerColor;
            }

            if ( answerObj == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : No reference to answer object set on " + gameObject.name + ". Cannot show.");
            }
            else
            {
                if ( player.givenAnswer != null )
                {
                    answerObj.GetComponent<Image>().color = player.givenAnswer.answerColor;
                }
            }

            if ( stars == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : No reference to StarsUtil on " + gameObject.name + ".");
            }
            else
            {
                stars.SetStart();
            }

            if ( scoreAdd == null )
            {
                Debug.LogWarning("PlayerScoreUtil:Show : No reference to AddScoreUtil on " + gameObject.name + ".");
            }
            else
            {
                scoreAdd.SetStart();
            }

            // by default, display answer component
            SetDisplay (DisplayComponent.ANSWER);
        }

        /// <summary>
        /// Hides all three parts; the score-add widget is not touched here.
        /// </summary>
        public override void Hide (bool forceHide = false)
        {
            SetDisplay (DisplayComponent.NONE);
        }

        /// <summary>
        /// NONE is handled on its own because it must not read the player. Any other mask sets each
        /// part from its own bit.
        /// </summary>
        public void SetDisplay (DisplayComponent toDisplay)
        {
            if ( toDisplay == DisplayComponent.NONE )
            {
                ToggleStars (false);
                ToggleAnswer (false);
                TogglePoints (false, string.Empty);
            }
            else
            {
                ToggleAnswer ((toDisplay & DisplayComponent.ANSWER) == DisplayComponent.ANSWER);
            
                ToggleStars ((toDisplay & DisplayComponent.STARS) == DisplayComponent.STARS);

                if ((toDisplay & DisplayComponent.NEWPOINTS) == DisplayComponent.NEWPOINTS && scoreAdd != null && player.IsRight)
                {
                    scoreAdd.Show ();
                }

                TogglePoints ((toDisplay & DisplayComponent.POINTS) == DisplayComponent.POINTS, player.Score.ToString());
            }
        }
        
        public void ToggleStars (bool enable)
        {
            // show 2x gray, 1x gold stars, sing song - OR - show 3x gray stars
            if ( stars == null )
            {
                Debug.LogWarning("PlayerScoreUtil:ShowStars : No reference to StarsUtil set on " + gameObject.name + ".");

                return;
            }

            // Enabling still hides the stars for a player who is not right.
            if ( enable && player.IsRight )
            {
                stars.Show();
            }
            else
            {
                stars.Hide();
            }
        }

        /// <summary>
        /// Adds a LocalizedText to textObj if it has none, and stores textKey as its custom text
        /// even when hiding. Hide passes an empty string; SetDisplay passes the score as text.
        /// </summary>
        public void TogglePoints (bool enable, string textKey = "")
        {
            if ( textObj == null )
            {
                Debug.LogWarning("PlayerScoreUtil:ToggleLabel : No reference to text game object set on " + gameObject.name + ". Cannot show.");

                return;
            }

            LocalizedText locText = textObj.GetComponent<LocalizedText>();

            if ( locText == null )
            {
                locText = textObj.AddComponent<LocalizedText>();
            }
            
            locText.LocalizedCustomText = textKey;

            textObj.SetActive (enable);
        }

        public void ToggleAnswer (bool enable)
        {
            if ( answerObj == null )
            {
                Debug.LogWarning("PlayerScoreUtil:ToggleAnswer : No reference to answer object set on " + gameObject.name + ". Cannot show.");

                return;
            }

            answerObj.SetActive (enable);
        }
    }
}
