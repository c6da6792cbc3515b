/*
 * Runs the shop and the cross-marketing popup. The shop test drives the game inside this process
 * through Program and Engine with its own data folder and console, and makes purchases arrive by
 * calling ProcessPurchase itself; the folder and console are put back in finally. The popup test
 * starts CmServer on a loopback port, runs the game against it, and then runs once more with no
 * server.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>J12 (in this process: only a test's own call makes the store deliver) and J13 (with a
/// cross-marketing server on this machine, and without one).</summary>
public class ShopAndCrossMarketingTests
{
	static Button Button(string name) { return GameObject.Find(name).GetComponent<Button>(); }

	/// <summary>
	/// Calls the IAP manager's purchase callback directly, standing in for the store's answer to a
	/// paid purchase.
	/// </summary>
	static void Deliver(string id, ProductType type)
	{
		IapManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(id, type)));
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndATestsDeliveryGivesTheCoinCarAndGold()
	{
		var db = new GameRun();
		// The current data folder and console are saved, to be put back when the test ends.
		string oldDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		TextWriter oldOut = Console.Out;
		var log = new StringWriter();
		try
		{
			Console.SetOut(log);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", db.Dir);
			// Reset, Setup, Load and the 3.5-second run bring the game up to Main in the order a
			// launch goes.
			Engine.Reset();
			Program.Setup();
			Engine.Load("Loading");
			Engine.Run(3.5f);

			Program.Command("click Car Btn");
			Program.Command("click CoinCar Btn");
			// The store's answer is unpaid, so nothing is delivered and the button stays usable.
			Assert.Contains("[iap] purchase " + IapManager.PRODUCT_COIN_CAR + ": unpaid", log.ToString());
			Assert.True(Button("CoinCar Btn").enabled);

			Deliver(IapManager.PRODUCT_COIN_CAR, ProductType.NonConsumable);
			// One engine step lets the game act on the delivery before the checks.
			Engine.Step();
			// The coin car is car 29: it is owned, chosen as the current car and saved.
			Assert.True(GameManager.ChrArray[29]);
			Assert.True(GameManager.isCoinCarMode);
			Assert.Equal(29, GameObject.Find("GameManager").GetComponent<GameManager>().ChrNum);
			Assert.Equal(29L, db.Db("SELECT currentchr FROM data"));
			Assert.Equal(1L, db.Db("SELECT instr(chrarray, '\"chr29\":true') > 0 FROM data"));
			Assert.True(Button("CoinCar Btn").enabled);

			Program.Command("click Restore Btn");
			Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log.ToString());
			Assert.True(Button("CoinCar Btn").enabled);

			// the gold packs are sold on the result panel of a game
			foreach (string c in new[] { "click Close Car Btn", "click Map Btn", "wait 1.2", "click Easy Tab", "click Map Btn 0", "wait 0.5", "click InApp Btn", "click Buy 5000 Btn" })
				Program.Command(c);
			Assert.Contains("[iap] purchase " + IapManager.PRODUCT_5000_CRYSTAL + ": unpaid", log.ToString());
			Assert.True(Button("Buy 5000 Btn").enabled);
			int before = GameManager.Gold;
			Deliver(IapManager.PRODUCT_5000_CRYSTAL, ProductType.Consumable);
			Assert.Equal(before + 5000, GameManager.Gold);
			// The 5000 gold is both added in memory and saved.
			Assert.Equal((long)before + 5000, db.Db("SELECT gold FROM data"));
			Assert.DoesNotContain("[error]", log.ToString());
		}
		finally
		{
			Console.SetOut(oldOut);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDir);
		}
	}

	/// <summary>A cross-marketing server on a free loopback port: answers the POST with the ad and
	/// any GET with a few image bytes; it stops when disposed, or by itself after 60 s.</summary>
	sealed class CmServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(60));
		public readonly ConcurrentQueue<string> Seen = new ConcurrentQueue<string>();
		public readonly string Address;

		public CmServer()
		{
			// Binding to port 0 makes the system pick a free port; the probe is then stopped so
			// the HTTP listener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://" + Address + "/");
			listener.Start();
			// When the 60-second timeout fires it stops the listener, which ends the serve loop.
			timeout.Token.Register(listener.Stop);
			Task.Run(Serve);
		}

		/// <summary>
		/// Each request is logged as method, path and body, then answered, until the listener
		/// stops.
		/// </summary>
		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				using (var r = new StreamReader(c.Request.InputStream))
					Seen.Enqueue(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + r.ReadToEnd());
				byte[] answer = c.Request.HttpMethod == "POST"
					? Encoding.UTF8.GetBytes("{\"game_img\":\"http://" + Address + "/img.png\",\"game_android_url\":\"market://details?id=x\"}")
					: new byte[] { 137, 80, 78, 71 };
				c.Response.OutputStream.Write(answer);
				c.Response.Close();
			}
		}

		public void Dispose()
		{
			timeout.Dispose();
			listener.Close();
		}
	}

	[Fact]
	public void TheCrossMarketingPopupTakesItsAdFromTheServer()
	{
		GameRun run;
		using (var server = new CmServer())
		{
			// The ad's market link is opened once, and the popup closes with its out animation.
			run = new GameRun().RunWith(server.Address, "wait 3.5", "click Market Btn", "click Close CM Btn", "key Escape", "click Yes Btn");
			Assert.Contains("POST /get_url game_id=8", server.Seen);
			Assert.Contains("GET /img.png ", server.Seen);
		}
		Assert.Equal(1, run.Count("[url] market://details?id=x"));
		Assert.Equal(1, run.Count("[anim] CrossCanvas 3_ux_out"));
		// cmcount is saved only because Yes on the quit panel is clicked at the end.
		Assert.Equal(2L, run.Db("SELECT cmcount FROM data")); // kept in memory, saved by the quit panel's yes

		// No server address is given, so the ad request fails and WWW Error is logged.
		var offline = new GameRun().Run("wait 3.5", "click Market Btn");
		Assert.Contains("[log] WWW Error: ", offline.Output);
		Assert.Equal(1, offline.Count("[url]")); // the popup shows, its button has no link
	}
}
