using UnityEngine;
using DG.Tweening;

/// <summary>
/// The meter's filled animation: the meter comes in front, the star bursts, the rewards appear
/// and fly to their power-up buttons, the counts are delivered, the star comes back and input is
/// given back.
/// </summary>
public partial class RewardMeter {
	private void doMeterFilledAnimation() {
		init();

		if (rewardGetSequence != null) {
			rewardGetSequence.Kill();
		}

		preventInput(true);
		setMeterSortingLayer(true);

		if (altStarIconHiRes != null) {
			starIcon.sprite = altStarIconHiRes;
		}

		rewardGetSequence = DOTween.Sequence();

		// star burst
		rewardGetSequence.Append(starIcon.gameObject.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 0.3f).SetEase(Ease.OutBack));
		rewardGetSequence.AppendCallback(onStarBurst);
		rewardGetSequence.AppendInterval(0.2f);
		rewardGetSequence.Append(starIcon.gameObject.transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.OutSine));

		// reward reveal
		rewardGetSequence.AppendCallback(showRewardIcons);
		rewardGetSequence.AppendInterval(0.8f);

		// icons fly to their power-up buttons
		rewardGetSequence.AppendCallback(sendRewardIconsToButtons);
		rewardGetSequence.AppendInterval(0.45f);

		// delivery, then the star comes back
		rewardGetSequence.AppendCallback(onRewardDelivered);
		rewardGetSequence.AppendCallback(onStarReset);
		rewardGetSequence.Append(starIcon.gameObject.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack));

		rewardGetSequence.OnComplete(onAnimationComplete);
		rewardGetSequence.Play();
	}

	private int getRewardIconCount() {
		if (rewardedPowerup == null) {
			return 0;
		}
		return Mathf.Min(rewardedPowerup.Count, rewardIcon.Count);
	}

	private void showRewardIcons() {
		if (rewardedPowerup == null) {
			return;
		}

		for (int i = 0; i < getRewardIconCount(); i++) {
			rewardIcon[i].gameObject.SetActive(true);
		}

		onRewardReveal();

		for (int i = 0; i < getRewardIconCount(); i++) {
			rewardIcon[i].gameObject.transform.localScale = Vector3.one;
			rewardIcon[i].DOColor(Color.white, 0.25f);
		}
	}

	private void sendRewardIconsToButtons() {
		for (int i = 0; i < getRewardIconCount(); i++) {
			if (targetPowerupButton != null && i < targetPowerupButton.Count) {
				Transform iconTransform = rewardIcon[i].gameObject.transform;
				iconTransform.DOMove(targetPowerupButton[i].gameObject.transform.position, 0.4f).SetEase(Ease.InOutSine);
				iconTransform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.4f).SetEase(Ease.InOutSine);
			}
		}
	}
}
