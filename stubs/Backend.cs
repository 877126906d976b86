// Stand-in for the game's backend and sign-in SDK, which the scripts reach both as CYROTO and as PPLSDK; the
// PPLSDK members read the same state as CYROTO. The local player signs in at once. User data is kept as XML
// files per user id under the persistent data path, the gold balance and gifts in memory. Feed posts and gold
// reports are recorded and printed. A store purchase goes to the app store stand-in (Soomla.Billing), and the
// answer comes back as a PurchaseResult.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Soomla.Store;
using UnityEngine;

namespace CYROTO
{
	public static class CYROTO
	{
		/// <summary>A setting: the backend's address on this machine.</summary>
		public static string HostName = "http://localhost";

		public static bool IsLoggedIn { get; private set; }
		public static string UserId { get { return IsLoggedIn ? "local-" + Environment.UserName : "NoId"; } }
		public static string SocialName { get { return IsLoggedIn ? Environment.UserName : string.Empty; } }

		public static void Login(Action<bool> callback)
		{
			IsLoggedIn = true;
			callback(true);
		}

		public static void Logout() { IsLoggedIn = false; }

		public static class SocialHelper
		{
			public static readonly List<string> Posts = new List<string>();

			public static void PostActivityFeed(string action, Dictionary<string, string> objects, Action<bool> callback)
			{
				foreach (var item in objects)
				{
					Posts.Add(action + " " + item.Key + " " + item.Value);
					Console.WriteLine("[feed] " + Posts[Posts.Count - 1]);
				}
				callback?.Invoke(true);
			}
		}

		public static class PlayerProgressStore
		{
			public static PlayerProgress GetPlayerProgress()
			{
				return new LocalStorage(UserId).LoadUserData<PlayerProgress>("playerProgress", true);
			}

			/// <summary>Also queues the progress for the server, as playerProgressQueue.</summary>
			public static void SavePlayerProgress(PlayerProgress progress)
			{
				var storage = new LocalStorage(UserId);
				storage.SaveUserData(progress, "playerProgress");
				storage.SaveUserData(progress, "playerProgressQueue");
			}
		}
	}

	public class PlayerProgress
	{
		public List<LevelProgress> levels = new List<LevelProgress>();
	}

	public class LevelProgress
	{
		public int levelId;
		public int highScore;
		public int star;
		public int playCount;
	}

	/// <summary>Keeps one XML file per key in the user's folder; an empty key names the file after the type.</summary>
	public class LocalStorage
	{
		private readonly string folder;

		public LocalStorage(string userId)
		{
			folder = Path.Combine(Application.persistentDataPath, userId);
		}

		private string PathOf(string key, Type type)
		{
			return Path.Combine(folder, (string.IsNullOrEmpty(key) ? type.Name : key) + ".xml");
		}

		public void SaveUserData(object data, string key)
		{
			Directory.CreateDirectory(folder);
			using (FileStream file = File.Create(PathOf(key, data.GetType())))
			{
				new XmlSerializer(data.GetType()).Serialize(file, data);
			}
		}

		/// <summary>Returns null for a missing file, or a new T when createIfMissing is set.</summary>
		public T LoadUserData<T>(string key, bool createIfMissing) where T : class, new()
		{
			string path = PathOf(key, typeof(T));
			if (!File.Exists(path))
			{
				return createIfMissing ? new T() : null;
			}
			using (FileStream file = File.OpenRead(path))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(file);
			}
		}
	}
}

public class FriendData
{
	public string Name;
	public string SocialId;
	public int LevelId;
}

public enum PurchaseStatus { SUCCESS, CANCELED, ERROR }

public class SoomlaGoldItem
{
	public int CurrencyAmount { get; private set; }
	public string ProductId { get; private set; }
	public double Price { get; private set; }
	public object Item { get; private set; }

	public SoomlaGoldItem(int currencyAmount, string productId, double price, object item)
	{
		CurrencyAmount = currencyAmount;
		ProductId = productId;
		Price = price;
		Item = item;
	}
}

public class PurchaseResult
{
	public PurchaseStatus status;
	public SoomlaGoldItem goldItem;

	public override string ToString()
	{
		return status + (goldItem == null ? string.Empty : " " + goldItem.ProductId + " " + goldItem.CurrencyAmount);
	}
}

public static class PurchaseResultFactory
{
	public static PurchaseResult CreateSuccess(SoomlaGoldItem goldItem)
	{
		return new PurchaseResult { status = PurchaseStatus.SUCCESS, goldItem = goldItem };
	}
}

public static class PPLSDK
{
	public static bool IsLoggedIn { get { return CYROTO.CYROTO.IsLoggedIn; } }
	public static string SocialUserId { get { return IsLoggedIn ? CYROTO.CYROTO.UserId : string.Empty; } }

	public static class BackendHandler
	{
		public static string GetUserID() { return CYROTO.CYROTO.UserId; }
	}

	/// <summary>Gifts that friends sent, counted per gift and level; a player with no friends has none.</summary>
	public static class GiftManager
	{
		public static readonly Dictionary<string, int> Gifts = new Dictionary<string, int>();

		public static bool UseGift(string giftId, int levelId, int count)
		{
			string key = giftId + "/" + levelId;
			int left;
			if (!Gifts.TryGetValue(key, out left) || left < count) return false;
			Gifts[key] = left - count;
			return true;
		}
	}

	/// <summary>The signed-in player's friends; a local player has none.</summary>
	public static class FriendStore
	{
		public static readonly List<FriendData> Friends = new List<FriendData>();

		public static FriendData GetFriendDataBySocialId(string socialId)
		{
			return Friends.Find(f => f.SocialId == socialId);
		}
	}

	public static class GoldStore
	{
		private static int gold;

		public static int GetGoldLeft() { return gold; }

		public static void GiveGold(int amount) { gold += amount; }

		/// <summary>
		/// Looks the pack up among the registered store assets and asks the app store for it. Unpaid comes
		/// back as CANCELED and an unknown pack as ERROR; a paid one is verified, credited, then reported.
		/// </summary>
		public static void BuyItem(string itemId, Action<PurchaseResult> onResult, Action<int, string, double, Dictionary<string, string>> onVerify)
		{
			VirtualCurrencyPack pack = SoomlaStore.FindPack(itemId);
			MarketItem item = pack == null ? null : ((PurchaseWithMarket)pack.PurchaseType).MarketItem;
			if (item == null)
			{
				onResult(new PurchaseResult { status = PurchaseStatus.ERROR });
				return;
			}
			string token = Soomla.Billing.Service.Purchase(item.ProductId);
			if (token == null)
			{
				onResult(new PurchaseResult { status = PurchaseStatus.CANCELED });
				return;
			}
			onVerify(pack.CurrencyAmount, item.ProductId, item.Price, new Dictionary<string, string> { { "token", token } });
			GiveGold(pack.CurrencyAmount);
			GoldSyncController.reportAddGold(pack.CurrencyAmount, "purchase " + item.ProductId);
			onResult(PurchaseResultFactory.CreateSuccess(new SoomlaGoldItem(pack.CurrencyAmount, item.ProductId, item.Price, pack)));
		}

		public static class GoldSyncController
		{
			public static readonly List<string> Reports = new List<string>();

			public static void reportAddGold(int amount, string reason)
			{
				Reports.Add(amount + " " + reason);
				Console.WriteLine("[backend] gold +" + amount + " (" + reason + "), balance " + gold);
			}
		}
	}
}
