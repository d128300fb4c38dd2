/*
 * Drives the store through GoogleIAB: test_complete_purchase reports a purchase as finished, and
 * GoogleIAB.owned is the inventory the store reads when home loads. Each test loads home and then
 * checks StoreManagerScript's static cash and flags, along with the saved preference keys. The
 * constants name the products used.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class purchase_tests
{
	const string diamonds_750 = "crazygames.fbi.750diamonds";
	const string diamonds_2500 = "crazygames.fbi.2500diamonds";
	const string remove_ads = "crazygames.fbi.removeads";

	[Fact]
	public void the_store_starts_billing_with_nothing_owned_and_hides_ads_once_removed ()
	{
		world.start ();
		world.run ("load home", "frames 2");
		// On load, billing is started once and every product is consumed once; with nothing owned,
		// no cash or flags are set and no ads are hidden.
		Assert.Equal (1, world.count ("billing: init(YOUR_GOOGLE_PLAY_PUBLIC_KEY)"));
		Assert.Equal (1, world.count ("billing: consumeProducts(crazygames.fbi.750diamonds, crazygames.fbi.2500diamonds, crazygames.fbi.7000diamonds, crazygames.fbi.10500diamonds, crazygames.fbi.removeads)"));
		Assert.Equal (0, StoreManagerScript.ActualCash);
		Assert.Equal (0, PlayerPrefs.GetInt (remove_ads));
		Assert.False (PlayerPrefs.HasKey ("1K") || PlayerPrefs.HasKey ("50K") || StoreManagerScript.isRemoveAds);
		Assert.Equal (0, world.count ("activity: hideAds(True)"));

		world.start ();
		// A saved isRemoveAds of 1 hides the ads as home loads.
		PlayerPrefs.SetInt ("isRemoveAds", 1);
		world.run ("load home", "frames 1");
		Assert.True (StoreManagerScript.isRemoveAds);
		Assert.Equal (1, world.count ("activity: hideAds(True)"));
	}

	[Fact]
	public void a_completed_purchase_is_credited_once ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		GoogleIAB.test_complete_purchase (diamonds_2500);
		// One frame credits the purchase and clears ProductID.
		world.run ("frames 1");
		Assert.Equal (2500, PlayerPrefs.GetInt ("ActualCash"));
		Assert.True (StoreManagerScript.isInterestialAds);
		Assert.False (PlayerPrefs.HasKey ("ProductID"));
		// The same product again adds nothing, but remove-ads adds 100 (2500 to 2600) and hides
		// the ads once.
		GoogleIAB.test_complete_purchase (diamonds_2500);
		world.run ("frames 1");
		Assert.Equal (2500, PlayerPrefs.GetInt ("ActualCash"));
		GoogleIAB.test_complete_purchase (remove_ads);
		world.run ("frames 1");
		Assert.Equal (2600, StoreManagerScript.ActualCash);
		Assert.True (StoreManagerScript.isRemoveAds && PlayerPrefs.HasKey ("isRemoveAds"));
		Assert.Equal (1, world.count ("activity: hideAds(True)"));
	}

	[Fact]
	public void pending_purchases_move_into_the_product_key_one_at_a_time ()
	{
		world.start ();
		world.run ("load home", "frames 1");
		// Purchases reported in the same frame queue, with the third waiting in ProductID_22.
		GoogleIAB.test_complete_purchase (diamonds_750);
		GoogleIAB.test_complete_purchase (diamonds_2500);
		GoogleIAB.test_complete_purchase (remove_ads);
		Assert.Equal (remove_ads, PlayerPrefs.GetString ("ProductID_22"));
		// Each frame credits one purchase and moves the queue forward: 750, then 750 + 2500 =
		// 3250, then + 100 = 3350.
		world.run ("frames 1");
		Assert.Equal (750, StoreManagerScript.ActualCash);
		Assert.Equal (diamonds_2500, PlayerPrefs.GetString ("ProductID"));
		Assert.False (PlayerPrefs.HasKey ("ProductID_11"));
		world.run ("frames 1");
		Assert.Equal (3250, StoreManagerScript.ActualCash);
		world.run ("frames 1");
		Assert.Equal (3350, StoreManagerScript.ActualCash);
		Assert.False (PlayerPrefs.HasKey ("ProductID") || PlayerPrefs.HasKey ("ProductID_22"));
	}

	[Fact]
	public void the_inventory_credits_owned_products_and_takes_back_lost_ones ()
	{
		world.start ();
		// Owning 750 and remove-ads credits 750 + 100 = 850; the 1K and 50K keys mark them as
		// credited.
		GoogleIAB.owned.UnionWith (new[] { diamonds_750, remove_ads });
		PlayerPrefs.SetInt ("coin", 1000);
		world.run ("load home", "frames 1");
		Assert.Equal (850, StoreManagerScript.ActualCash);
		Assert.True (PlayerPrefs.HasKey ("1K") && PlayerPrefs.HasKey ("50K") && StoreManagerScript.isRemoveAds);

		// Remove-ads is lost; another product is still owned, so the interstitial flag stays.
		GoogleIAB.owned.Remove (remove_ads);
		world.run ("load home", "frames 1");
		// The lost remove-ads takes 100 back from coin, 1000 to 900.
		Assert.Equal (900, PlayerPrefs.GetInt ("coin"));
		Assert.False (PlayerPrefs.HasKey ("50K") || PlayerPrefs.HasKey ("isRemoveAds") || StoreManagerScript.isRemoveAds);
		Assert.True (StoreManagerScript.isInterestialAds);

		GoogleIAB.owned.Clear ();
		world.run ("load home", "frames 1");
		// Clearing the inventory takes 750 back, 900 to 150, and drops the interstitial flag.
		Assert.Equal (150, PlayerPrefs.GetInt ("coin"));
		Assert.False (PlayerPrefs.HasKey ("1K") || PlayerPrefs.HasKey ("isInterestialAds") || StoreManagerScript.isInterestialAds);
	}
}
