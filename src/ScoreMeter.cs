/*
 * Shows one player's score as a vertical fill with a marker, and a star that blinks once the score
 * first reaches the change-category threshold, stays lit at maxScore and goes dark at zero or
 * below.
 */
using Jalvanor.Parakeet;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;
using UnityEngine.UI;

public class ScoreMeter : MonoBehaviour
{
	public Image fillImage;
	public Image playerIndicatorShadow;
	public Image playerIndicator;
	public Text text;
	public Image scoreBackground;
	public Image starShine;
	public float minOffset;
	public float maxOffset = 1.0f;
	public int maxScore = 1000;
	
	private int previousScore = 0;
	private int score = 0;
	public int Score
	{
		get { return score; }
		set
		{
			previousScore = score;
			score = value;

			// Mathf.Lerp clamps the ratio to 0..1; with minOffset 0, maxOffset 1 and maxScore
			// 1000, a score of 250 gives 0.25, and any score above 1000 stays at 1.
			var newOffset = Mathf.Lerp(minOffset, maxOffset, ((1.0f * score) / maxScore));
			fillImage.fillAmount = newOffset;
			playerIndicatorShadow.rectTransform.anchorMin = new Vector2(0.5f, newOffset);
			playerIndicatorShadow.rectTransform.anchorMax = new Vector2(0.5f, newOffset);
			text.text = score.ToString();
			
			// Reaching maxScore stops any blinking and lights the star fully.
			if (score >= maxScore)
			{
				if(blinkingCoroutine != null)
				{
					StopCoroutine(blinkingCoroutine);
					blinkingCoroutine = null;
				}

				starShine.color = starShine.color.a(1.0f);
			}
			else if (score <= 0)
			{
				if(blinkingCoroutine != null)
				{
					StopCoroutine(blinkingCoroutine);
					blinkingCoroutine = null;
				}

				starShine.color = starShine.color.a(0.0f);
			}

			var requiredScoreToChangeCategory = App.CHANGECATSCORE - App.DEFAULTCHANGECATSCORE;
			
			// The blink starts only on an upward crossing of the threshold, so setting an equal or
			// higher score again does not restart it.
			if (score >= requiredScoreToChangeCategory && previousScore < requiredScoreToChangeCategory)
			{
				if(blinkingCoroutine != null)
				{
					StopCoroutine(blinkingCoroutine);
					blinkingCoroutine = null;
				}

				blinkingCoroutine = StartCoroutine(ShineStar());
			}
		}
	}

	
	
	private Color color = Color.white;
	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			scoreBackground.color = color;
			// Recolouring keeps the star's current alpha so a blink or lit state is not disturbed.
			starShine.color = new Color(color.r, color.g, color.b, starShine.color.a);
		}
	}
	
	private System.Collections.IEnumerator ShineStar()
	{
		if(starShine != null)
		{
			// Each cycle lights the star for onTime and darkens it for offTime, and it is left lit
			// after the last cycle.
			for(var i = 0; i < blinkTimes; ++i)
			{
				starShine.color = starShine.color.a(1.0f);
				yield return new WaitForSeconds(onTime);
				starShine.color = starShine.color.a(0.0f);
				yield return new WaitForSeconds(offTime);
			}
			
			starShine.color = starShine.color.a(1.0f);
		}
	}

	public int blinkTimes = 2;
	public float onTime = 1.0f;
	public float offTime = 1.0f;
	private Coroutine blinkingCoroutine = null;
}
