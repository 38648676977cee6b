// Stand-in for the game server: a casino room, where a player sits at a blackjack-poker table against
// the server's own player. Each hand both ante and get two cards (the server's first one face down to
// the player); the starting player, who alternates, may bet or check before each card and the other
// calls, raises or folds; then the player on turn hits or stands. Over 21 loses at once; when both
// have stood the higher hand takes the pot. The server's player plays by a plain rule: it hits below
// HouseStandsOn, bets the ante on HouseBetsOn or more when it starts, and calls every bet.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public class CasinoRoom
	{
		const int Me = 0, House = 1;

		public readonly long Id;
		public readonly BJTableInfo Table;
		public readonly PlayerState Player;
		/// <summary>The chips each side has on the table.</summary>
		public readonly long[] Stacks;
		/// <summary>The item the player gave the server's player, and when it runs out.</summary>
		public string HouseItem;
		public double HouseItemEnds;
		public bool Started, Closed;

		readonly CasinoData data;
		readonly long[] ids;
		readonly Random random;
		long gameId;
		int hands, current, starter, waitingFor = -1;
		bool playing, anteSeen;
		List<BJCard> deck;
		readonly List<BJCard>[] cards = new List<BJCard>[2];
		readonly bool[] stood = new bool[2];
		readonly long[] bets = new long[2], put = new long[2];

		public CasinoRoom(long id, BJTableInfo table, PlayerState player, CasinoData data)
		{
			Id = id;
			Table = table;
			Player = player;
			this.data = data;
			ids = new[] { player.Player.Id, data.House.Id };
			Stacks = new[] { table.BuyIn, table.BuyIn };
			player.Chips -= table.BuyIn;
			random = new Random((int)id);
		}

		void Send(object msg) { Player.Connection?.Send(msg); }

		void Error(BJError error) { Send(new BJErrorMessage { Error = error }); }

		/// <summary>A new hand, when both sides can pay the ante; otherwise the one who can't leaves.</summary>
		public void Start()
		{
			Started = true;
			if (Stacks[House] < Table.Ante || Stacks[Me] < Table.Ante)
			{
				End(Stacks[House] < Table.Ante ? House : Me);
				return;
			}
			gameId = Id * 1000 + ++hands;
			starter = hands % 2 == 1 ? Me : House;
			playing = true;
			anteSeen = false;
			waitingFor = -1;
			deck = Enumerable.Range(0, 52).Select(n => new BJCard { Number = n % 13 + 1, Suit = n / 13 }).OrderBy(c => random.Next()).ToList();
			for (int i = 0; i < 2; i++)
			{
				cards[i] = new List<BJCard> { Draw(), Draw() };
				stood[i] = false;
				bets[i] = 0;
				put[i] = Table.Ante;
				Stacks[i] -= Table.Ante;
			}
			Send(new BJStartGameMessage { GameId = gameId, Table = Table, StartingPlayerId = ids[starter], TimeoutSecs = data.TimeoutSecs,
				PlayersBankChips = new Dictionary<long, long> { { ids[Me], Player.Chips } } });
			SendHand(Me);
			SendHand(House);
			SwitchTo(starter);
		}

		BJCard Draw()
		{
			BJCard card = deck[0];
			deck.RemoveAt(0);
			return card;
		}

		/// <summary>The hand as the player sees it: the server's first card face down.</summary>
		void SendHand(int who)
		{
			List<BJCard> shown = new List<BJCard>(cards[who]);
			if (who == House) shown[0] = new BJCard { Number = (int)BJNumber.FACEDOWN, Suit = (int)BJSuit.FACEDOWN };
			Send(new BJUpdateHandMessage { PlayerId = ids[who], Hand = new BJHand { Cards = shown } });
		}

		public static int Value(List<BJCard> hand)
		{
			int value = hand.Sum(c => Math.Min(c.Number, 10));
			return hand.Any(c => c.Number == 1) && value + 10 <= 21 ? value + 10 : value;
		}

		void SwitchTo(int who)
		{
			current = who;
			Send(new BJSwitchPlayerMessage { NewPlayerId = ids[who] });
			if (who == House) HouseTurn();
		}

		/// <summary>Puts a side's bet of this round at amount (what it can pay at most).</summary>
		void Put(int who, long amount)
		{
			long delta = Math.Min(amount - bets[who], Stacks[who]);
			Stacks[who] -= delta;
			put[who] += delta;
			bets[who] += delta;
		}

		void EndRound()
		{
			bets[Me] = bets[House] = 0;
			waitingFor = -1;
		}

		bool InTurn(bool answering)
		{
			if (!playing) Error(BJError.HAND_NOT_IN_PLAY);
			else if (answering ? waitingFor != Me : current != Me || waitingFor != -1) Error(BJError.OUT_OF_TURN);
			else return true;
			return false;
		}

		/// <summary>The player's bet: the ante first, then a check (0), a bet, or a raise over the server's bet.</summary>
		public void Bet(long amount)
		{
			if (playing && !anteSeen)
			{
				anteSeen = true;
				return;
			}
			if (!InTurn(waitingFor == Me)) return;
			if (amount > Stacks[Me] + bets[Me] || amount > 0 && amount < Math.Min(Table.Ante, Stacks[Me] + bets[Me]))
			{
				Error(BJError.BET_OUT_OF_LIMIT_RANGE);
				return;
			}
			if (amount == 0 && waitingFor != Me && current == starter && HouseWantsToBet())
			{
				HouseBets();
				return;
			}
			Put(Me, amount);
			Put(House, bets[Me]);
			EndRound();
			Send(new BJBetResponseMessage { GameId = gameId, RequestPlayerId = ids[Me], ResponsePlayerId = ids[House], Bet = amount, DidCall = true });
			if (current == House) HouseHitOrStand();
		}

		/// <summary>The player calls (or checks back) the server's bet.</summary>
		public void Call(bool didCall)
		{
			if (!didCall)
			{
				Fold();
				return;
			}
			if (!InTurn(true)) return;
			Put(Me, bets[House]);
			EndRound();
			if (current == House) HouseHitOrStand();
		}

		public void Fold()
		{
			if (playing) Result(House, BJWhy.PLAYER_FOLDED);
			else Error(BJError.HAND_NOT_IN_PLAY);
		}

		public void Hit()
		{
			if (!InTurn(false)) return;
			cards[Me].Add(Draw());
			SendHand(Me);
			if (Value(cards[Me]) > 21) Result(House, BJWhy.PLAYER_INSTA_BUSTED);
			else NextTurn(Me);
		}

		public void Stand()
		{
			if (!InTurn(false)) return;
			stood[Me] = true;
			NextTurn(Me);
		}

		void NextTurn(int from)
		{
			if (stood[Me] && stood[House]) Showdown();
			else SwitchTo(stood[1 - from] ? from : 1 - from);
		}

		bool HouseWantsToBet()
		{
			return Value(cards[House]) >= data.HouseBetsOn && Stacks[House] > 0 && Stacks[Me] > 0;
		}

		void HouseBets()
		{
			Put(House, Table.Ante);
			waitingFor = Me;
			Send(new BJBetRequestMessage { RequestPlayerId = ids[House], Bet = bets[House] });
		}

		/// <summary>The server's player on turn: when it started the hand and nobody has stood, it bets or checks
		/// first and waits for the answer.</summary>
		void HouseTurn()
		{
			if (starter != House || stood[Me] || Stacks[Me] == 0 || Stacks[House] == 0)
			{
				HouseHitOrStand();
				return;
			}
			if (HouseWantsToBet()) HouseBets();
			else
			{
				waitingFor = Me;
				Send(new BJBetRequestMessage { RequestPlayerId = ids[House], Bet = 0 });
			}
		}

		void HouseHitOrStand()
		{
			if (Value(cards[House]) >= data.HouseStandsOn)
			{
				stood[House] = true;
				NextTurn(House);
				return;
			}
			cards[House].Add(Draw());
			SendHand(House);
			if (Value(cards[House]) > 21) Result(Me, BJWhy.OPPONENT_INSTA_BUSTED);
			else NextTurn(House);
		}

		void Showdown()
		{
			int mine = Value(cards[Me]), house = Value(cards[House]);
			if (mine > house) Result(Me, cards[Me].Count == 2 && mine == 21 ? BJWhy.PLAYER_BLACKJACK : BJWhy.PLAYER_HAS_BETTER_HAND);
			else if (house > mine) Result(House, cards[House].Count == 2 && house == 21 ? BJWhy.OPPONENT_BLACKJACK : BJWhy.OPPONENT_HAS_BETTER_HAND);
			else Result(-1, BJWhy.PUSH);
		}

		/// <summary>The winner takes the pot; on a push each side takes back what it put in.</summary>
		void Result(int winner, BJWhy why)
		{
			playing = false;
			long pot = put[Me] + put[House];
			for (int i = 0; i < 2; i++) Stacks[i] += winner < 0 ? put[i] : i == winner ? pot : 0;
			// What the player took from the server's player counts on the high-roller ladder.
			if (winner == Me) Player.ChipsWon += put[House];
			Send(new BJGameResultMessage
			{
				Chips = new Dictionary<long, long> { { ids[Me], Stacks[Me] }, { ids[House], Stacks[House] } },
				Hand = new Dictionary<long, BJHand> { { ids[Me], new BJHand { Cards = cards[Me] } }, { ids[House], new BJHand { Cards = cards[House] } } },
				Result = new BJGameResult { PlayerId = ids[Me], WinnerId = winner < 0 ? 0 : ids[winner], Why = why, AmountWon = winner < 0 ? 0 : pot }
			});
		}

		public void NextGame(bool wantAnotherGame)
		{
			if (playing) Error(BJError.CANT_LEAVE_IF_IN_GAME);
			else if (wantAnotherGame) Start();
			else End(Me);
		}

		/// <summary>The room closes: the player's stack goes back to the bank, and the player hears who left.</summary>
		public void End(int leaving)
		{
			Leave();
			Send(new BJGroupGameResultMessage { RoomId = Id, LeavingPlayerId = ids[leaving],
				TotalChips = new Dictionary<long, long> { { ids[Me], Player.Chips }, { ids[House], Stacks[House] } } });
		}

		/// <summary>The player gets up: a hand in play is lost, the stack goes back to the bank.</summary>
		public void Leave()
		{
			if (Closed) return;
			Closed = true;
			playing = false;
			Player.Chips += Stacks[Me];
			Stacks[Me] = 0;
		}
	}
}
