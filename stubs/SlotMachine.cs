// Stand-in for the slot machine asset: a small working machine and the UI that shows its values.
// A spin takes bet x lines, draws a symbol a reel on each active line after spinTime, pays
// bet x payout for each line whose symbols all match, and counts the round.
using UnityEngine;
using UnityEngine.UI;

namespace CSFramework
{
	public class CustomSlot : MonoBehaviour
	{
		public enum State { Idle, Spinning }

		public State state = State.Idle;
		public LineManager lineManager = new LineManager();
		public GameInfo gameInfo = new GameInfo();
		public int reels = 3;
		public int symbols = 4;
		public int payout = 10;
		public float spinTime = 1;

		public void Play()
		{
			int cost = gameInfo.bet * lineManager.activeLines;
			if (state != State.Idle || gameInfo.balance < cost)
			{
				return;
			}
			gameInfo.balance -= cost;
			state = State.Spinning;
			Invoke("StopReels", spinTime);
		}

		void StopReels()
		{
			for (int line = 0; line < lineManager.activeLines; line++)
			{
				int first = Random.Range(0, symbols), matching = 1;
				for (int reel = 1; reel < reels; reel++)
				{
					if (Random.Range(0, symbols) == first) matching++;
				}
				if (matching == reels) gameInfo.balance += gameInfo.bet * payout;
			}
			gameInfo.roundsCompleted++;
			state = State.Idle;
		}
	}

	public class LineManager
	{
		public int activeLines = 1;
		public int maxLines = 5;

		public void EnableNextLine()
		{
			if (activeLines < maxLines) activeLines++;
		}
	}

	public class GameInfo
	{
		public int balance = 1000;
		public int bet = 1;
		public int roundsCompleted;
	}
}

namespace Elona.Slot
{
	public class ElosUI : MonoBehaviour
	{
		public CSFramework.CustomSlot slot;
		public Text money;
		public Text bet;
		public Text roundInfo;

		public void RefreshMoney() { money.text = "Balance " + slot.gameInfo.balance; }

		public void RefreshBet() { bet.text = "Bet " + slot.gameInfo.bet + " x " + slot.lineManager.activeLines + " lines"; }

		public void RefreshRoundInfo() { roundInfo.text = "Round " + (slot.gameInfo.roundsCompleted + 1); }
	}
}
