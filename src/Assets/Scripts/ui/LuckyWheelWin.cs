/*
 * Register caches each slot's WheelItem and wires the buttons once, and Show resets the slots and
 * the coin label each time the window opens. Spin spends a coin, chooses the winning slot up front
 * with PickSlot, and hands it to SpinSeq, which animates the light toward it. SpinSeq pays, saves
 * and clears isSpinning only at the end, so until then both new spins and closing are refused.
 * lightIdx is kept between spins, so the next spin starts from where the light last stopped.
 */
using UnityEngine;
using System.Collections;

// The lucky wheel: a spin costs a wheel coin, the light runs round the slots and stops on one drawn by the wheel table's weights, which is then paid; wheel coins are bought with gems.
public class LuckyWheelWin : WindowBase
{
	public const int PRICE1 = 10;//1个转盘币的宝石价格
	public const int PRICE10 = 90;//10个转盘币的宝石价格
	
	internal LuckyWheelView gameView;
	private WheelItem[] wheelItems;
	private bool isSpinning;
	private int lightIdx;
	
	protected override void Register()
	{
		base.Register();
		gameView = (LuckyWheelView)view;
		wheelItems = new WheelItem[gameView.items.Length];
		for (int i = 0; i < wheelItems.Length; i++)
		{
			wheelItems[i] = gameView.items[i].GetComponent<WheelItem>();
		}
		UIEventListener.Get(gameView.closeBt).onClick += OnClose;
		UIEventListener.Get(gameView.spinBt).onClick += Spin;
		UIEventListener.Get(gameView.buy1Bt).onClick += Buy;
		UIEventListener.Get(gameView.buy10Bt).onClick += Buy;
	}
	
	public override void Show()
	{
		base.Show();
		isSpinning = false;
		for (int i = 0; i < wheelItems.Length; i++)
		{
			wheelItems[i].Init(i);
		}
		gameView.lightObj.SetActiveRecursively(false);
		ShowCoin();
		if (!Singleton<GameDataManager>.Instance.playerData.hasTut[1]) Singleton<TutorialManager>.Instance.ShowTut(1);
	}
	
	public override void OnEscape()
	{
		OnClose(null);
	}
	
	void OnClose(GameObject go)
	{
		if (!isSpinning)
		{
			Hide();
		}
	}
	
	void ShowCoin()
	{
		gameView.currentCoinLabel.text = Singleton<GameDataManager>.Instance.playerData.wheelCoin.ToString();
	}
	
	void PlayCoinTw()
	{
		gameView.coinTw.ResetToBeginning();
		gameView.coinTw.PlayForward();
	}
	
	void Buy(GameObject go)
	{
		bool isTen = go == gameView.buy10Bt;
		// Both buy buttons share this handler, and the clicked object tells them apart; the
		// ten-coin pack costs 90 gems rather than 10 × 10 = 100.
		int price = isTen ? PRICE10 : PRICE1;
		// With too few gems nothing is bought, and the shop opens on its gem tab instead.
		if (Singleton<GameDataManager>.Instance.GemNum < price)
		{
			ShopWin.SetGemTab();
			Singleton<UIManager>.Instance.ShowPopWin(WindowName.ShopWin, false);
			return;
		}
		Singleton<GameDataManager>.Instance.playerData.wheelCoin += isTen ? 10 : 1;
		Singleton<GameDataManager>.Instance.GemNum -= price;
		Singleton<AudioManager>.Instance.LuckyBuy();
		PlayCoinTw();
		ShowCoin();
	}
	
	void Spin(GameObject go)
	{
		if (isSpinning)
		{
			return;
		}
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		if (pd.wheelCoin <= 0)//没有转盘币, 提示购买
		{
			PlayCoinTw();
			return;
		}
		pd.wheelCoin--;
		pd.luckWheelTimes++;
		ShowCoin();
		Singleton<AudioManager>.Instance.LuckySpin();
		StartCoroutine(SpinSeq(PickSlot()));
	}
	
	int PickSlot()
	{
		LuckyWheelData[] data = CSVData.instance.luckyWheelData;
		float total = 0;
		for (int i = 0; i < wheelItems.Length; i++)
		{
			total += data[i].weight;
		}
		// The weights come from the table's first wheelItems.Length rows. For example, weights 5,
		// 3 and 2 give a total of 10; r = 6.5 passes slot 0 (6.5 ≥ 5), drops to 1.5 and lands on
		// slot 1. The final return covers r equal to the total, which the float range can give.
		float r = Random.Range(0f, total);
		for (int i = 0; i < wheelItems.Length; i++)
		{
			if (r < data[i].weight)
			{
				return i;
			}
			r -= data[i].weight;
		}
		return wheelItems.Length - 1;
	}
	
	//灯转3圈后慢下来, 停在target上
	IEnumerator SpinSeq(int target)
	{
		isSpinning = true;
		int n = wheelItems.Length;
		// There are three full laps plus the forward distance from the light to the target. For
		// example, n = 8, lightIdx 6 and target 2 give 24 + (2 − 6 + 8) % 8 = 28 steps, and since
		// each step moves one slot, the light ends on slot 2.
		int steps = n * 3 + (target - lightIdx + n) % n;
		gameView.lightObj.SetActiveRecursively(true);
		Singleton<AudioManager>.Instance.LuckyTurn();
		for (int i = 1; i <= steps; i++)
		{
			lightIdx = (lightIdx + 1) % n;
			gameView.lightObj.transform.position = gameView.items[lightIdx].position;
			// The last n steps (the final lap) take 0.15 s each, and the earlier ones take 0.05 s.
			yield return Yielder.GetWaitForSeconds(i > steps - n ? 0.15f : 0.05f);
		}
		Singleton<AudioManager>.Instance.StopTurn();
		// The reward is paid only after the light has stopped on the slot chosen before the
		// animation.
		wheelItems[target].GetItem();
		wheelItems[target].ShowItem(gameView.GetRewardWin());
		Singleton<GameDataManager>.Instance.Save();
		ShowCoin();
		isSpinning = false;
	}
}
