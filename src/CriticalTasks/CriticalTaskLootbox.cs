/*
 * Runs the critical-task reward popup: when the gameplay bus hands the player a lootbox, it rolls
 * abilities and currency from the loot table, lays the reward cards out in an arc and slides the
 * popup in. OpenChest plays the opening animation and reveals the rewards, then ClaimReward grants
 * the rolled currency and ability levels and announces the claim. The roll is held in fields
 * between these steps, so ClaimReward grants whatever the latest OpenPopup rolled. Tweens use
 * unscaled time and waits are realtime, so the sequence runs while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Messaging;
using DG.Tweening;
using GameState;
using Missions.CriticalTasks;
using Pawn.Effects.Abilities;
using Pawn.Player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.CriticalTasks
{
	public class CriticalTaskLootbox : MonoBehaviour
	{
		[SerializeField] private GameObject popupParent;
		[SerializeField] private Image lootboxImage;
		[SerializeField] private Sprite lootboxSpriteClosed;
		[SerializeField] private Sprite lootboxSpriteOpen;
		[SerializeField] private GameObject shineImage;
		[SerializeField] private GameObject lootboxParent;
		
		[SerializeField] private GameObject currencyBonusDisplay;
		[SerializeField] private TMP_Text currencyBonusText;
		
		[SerializeField] private GameObject openButton;
		[SerializeField] private GameObject claimButton;
		
		/// <summary>
		/// OpenPopup fills cards by index, one per rolled ability, so the number of rolled
		/// abilities must not exceed this array's length.
		/// </summary>
		[SerializeField] private LootboxRewardDisplay[] rewardDisplays = new LootboxRewardDisplay[5];
		[SerializeField] private GameObject rewardDisplayParent;
		[SerializeField] private CriticalTaskRewardLootTable lootTable;
		
		private List<Ability> rewardedAbilities;
		private int rewardedCurrency;
		
		private void Awake()
		{
			// Hidden at start; subscribing in Awake keeps the popup listening while it is
			// inactive.
			popupParent.SetActive(false);
			GameplayMessageBus.GiveLootboxToPlayer += OpenPopup;
		}
		
		private void OnDestroy()
		{
			GameplayMessageBus.GiveLootboxToPlayer -= OpenPopup;
		}

		public void OpenPopup()
		{
			rewardedAbilities = lootTable.GetRandomAbilityRewards();
			rewardedCurrency = lootTable.GetRandomCurrencyReward();

			openButton.SetActive(true);
			// Restores the scale that the previous opening animation shrank to zero.
			openButton.transform.localScale = Vector3.one;
			
			claimButton.SetActive(false);
			shineImage.SetActive(false);
			currencyBonusDisplay.SetActive(false);
			
			// Undoes the shrink and downward move applied to the chest by a previous opening.
			lootboxParent.transform.localScale = Vector3.one;
			lootboxParent.transform.localPosition = Vector3.up * 20;
			lootboxImage.gameObject.SetActive(true);
			lootboxImage.sprite = lootboxSpriteClosed;
			
			rewardDisplayParent.SetActive(false);
			
			// Hides every card first so cards left over from a larger earlier roll stay hidden.
			foreach (LootboxRewardDisplay rewardDisplay in rewardDisplays)
			{
				rewardDisplay.gameObject.SetActive(false);
			}

			Vector3[] rewardPositions = GetRewardPositions(rewardedAbilities.Count);

			for (var i = 0; i < rewardPositions.Length; i++)
			{
				rewardDisplays[i].transform.position = rewardPositions[i]; 
				rewardDisplays[i].gameObject.SetActive(true);
				rewardDisplays[i].SetIcon(rewardedAbilities[i].sprite);
				rewardDisplays[i].SetColor(rewardedAbilities[i].pickedBackgroundColor.color);
				rewardDisplays[i].SetText(rewardedAbilities[i].inGameName);
			}
			
			popupParent.SetActive(true);
			
			// From() makes the popup rise from y = -800 to its laid-out position over half a
			// second.
			popupParent.transform.DOMoveY(-800, .5f)
				.SetUpdate(true)
				.From()
				.SetEase(Ease.OutBack);

			// Spreads count cards 30 degrees apart on a 400-unit radius, centred on straight up,
			// around a point 300 units below the chest; for 3 cards startAngle is -30, giving
			// angles -30, 0 and 30.
			Vector3[] GetRewardPositions(int count)
			{
				var positions = new Vector3[count];
				float startAngle = -15 * (count - 1);

				for (var i = 0; i < count; i++)
				{
					Vector3 radius = Vector3.up * 400;
					float angle = startAngle + 30 * i;
					Vector3 offset = Quaternion.Euler(0, 0, angle) * radius;
					positions[i] = offset + lootboxParent.transform.position + Vector3.down * 300;
				}

				return positions;
			}
		}

		public void OpenChest() => StartCoroutine(OpenAnimation());
		
		private IEnumerator OpenAnimation()
		{
			// Shrinks the open button away while the chest shakes for one real-time second.
			openButton.transform.DOScale(0, .3f)
				.SetUpdate(true)
				.OnComplete(() => openButton.SetActive(false));
			
			lootboxParent.transform.DOShakeRotation(1, 5 * Vector3.forward, 60, 20, false)
				.SetUpdate(true)
				.OnComplete(() => { });
			yield return new WaitForSecondsRealtime(1);

			rewardDisplayParent.SetActive(true);
			
			foreach (LootboxRewardDisplay rewardDisplay in rewardDisplays)
			{
				// From() tweens start at the chest position and zero scale and end at each card's
				// arc position and full size, so scale is reset to one first to serve as the end
				// value.
				rewardDisplay.transform.DOMove(lootboxParent.transform.position, .5f)
					.SetUpdate(true)
					.From()
					.SetEase(Ease.OutBack);
				
				rewardDisplay.transform.localScale = Vector3.one;
				rewardDisplay.transform.DOScale(Vector3.zero, .5f)
					.SetUpdate(true)
					.From()
					.SetEase(Ease.OutBack);
			}
			
			// Switches to the open sprite and shrinks and lowers the chest to make room, then
			// shows the shine and the currency amount.
			lootboxImage.sprite = lootboxSpriteOpen;
			lootboxParent.transform.DOScale(new Vector3(.5f, .5f, .5f), .5f)
				.SetUpdate(true)
				.SetEase(Ease.InBack);
			
			lootboxParent.transform.DOLocalMoveY(-125, .5f)
				.SetUpdate(true)
				.SetEase(Ease.InBack);

			shineImage.SetActive(true);
			currencyBonusText.text = rewardedCurrency.ToString();
			currencyBonusDisplay.SetActive(true);
			
			yield return new WaitForSecondsRealtime(1);

			// After another real-time second the claim button pops in from zero scale.
			claimButton.SetActive(true);
			claimButton.transform.localScale = Vector3.one;
			claimButton.transform.DOScale(Vector3.zero, .5f)
				.SetUpdate(true)
				.From()
				.SetEase(Ease.OutBack);
			
		}

		public void ClaimReward()
		{
			// With no player nothing is granted and the popup stays open.
			if (Player.player == null) return;
			
			CurrencyHelper.AddCurrency(rewardedCurrency);
            
			// AddAbilityLevel is called once per entry, so an ability rolled twice is passed
			// twice.
			foreach (var ability in rewardedAbilities)
			{
				Player.player.abilityController.AddAbilityLevel(ability);
			}
			
			popupParent.SetActive(false);
			// Announced only after the rewards are granted and the popup is hidden.
			GameplayMessageBus.InvokeOnClaimCriticalTaskLootbox();
		}
	}
}
