/*
 * Tests of the item store inside scene 4: the UpdateItemsStore tap opens it, items are selected
 * and bought, and Score, stored items, panels, highlight colours, the typed message and scene
 * changes are checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemStoreTests : GameTest
{
	[Fact]
	public void ItemStoreOpensFromTheLevelAndSellsTheSelectedItem()
	{
		PlayerPrefs.SetInt("Score", 1200);
		Load(4);
		// The command calls a method of that name, while Active checks the object named
		// UpdateItemsStore.
		Assert.False(Active("UpdateItemsStore"));
		Run("UpdateItemsStore");
		Assert.True(Active("UpdateItemsStore"));
		// Bullets cost 500 here: 1200 leaves 700.
		Run("SelectBullets", "Buy");
		Assert.Equal(700, PlayerPrefs.GetInt("Score"));
		Assert.True(Active("CongratulationPanel"));
		Run("CongraResume");
		Assert.False(Active("CongratulationPanel"));
		Assert.False(Active("UpdateItemsStore"));
	}

	[Fact]
	public void SelectingHighlightsTheItemAndTypesItsDescriptionAfresh()
	{
		// wait 0.5 runs 32 frames, so the description is only partly typed; StartsWith checks that
		// the shown text is a prefix of the full one.
		Load(4, "UpdateItemsStore", "SelectBullets", "wait 0.5");
		Assert.Equal(new Color32(122, 122, 122, 255), Host.Obj("BulletsRefill").GetComponent<Image>().color);
		Assert.InRange(Text("Message").Length, 1, 20);
		Assert.StartsWith(Text("Message"), "REFILL CURRENT GUN WITH STANDARD AMMO.");
		// 256 frames finish the armour text, typed from empty rather than added to the bullets
		// text.
		Run("SelectPower", "wait 4");
		Assert.Equal(Color.white, Host.Obj("BulletsRefill").GetComponent<Image>().color);
		Assert.Equal(new Color32(122, 122, 122, 255), Host.Obj("PowerRefill").GetComponent<Image>().color);
		Assert.Equal("USE ARMOUR TO INCREASE PROTECTION UP TO 50%.", Text("Message"));
	}

	[Fact]
	public void GrenadeIsStoredAndCongraStoreOpensTheGunStore()
	{
		PlayerPrefs.SetInt("Score", 500);
		Load(4, "UpdateItemsStore", "SelectGarnade", "Buy");
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("Garnade"));
		Assert.Equal("TRANSITION COMPLETE SUCCESSFULLY", Text("CongratulationMessage"));
		Run("CongraStore");
		Assert.Equal(2, Scene);
	}

	[Theory]
	[InlineData("SelectPower", 499, "DON'T HAVE ENOUGH CREDIT")]
	[InlineData("wait 0", 1000, "YOU DON'T SELECT ANY ITEM.")]
	public void BuyWithTooFewCoinsOrNoItemShowsOops(string select, int coins, string message)
	{
		// wait 0 runs no frame, so nothing is selected; coins stay unchanged and the store returns
		// after OOPSCancel.
		PlayerPrefs.SetInt("Score", coins);
		Load(4, "UpdateItemsStore", select, "Buy");
		Assert.Equal(coins, PlayerPrefs.GetInt("Score"));
		Assert.Equal(message, Text("OopsMessage"));
		Assert.True(Active("OopsPanel"));
		Assert.False(Active("UpdateItemsStore"));
		Run("OOPSCancel");
		Assert.False(Active("OopsPanel"));
		Assert.True(Active("UpdateItemsStore"));
	}

	[Fact]
	public void CancelClosesTheStoreAndMainStoreOpensTheGunStore()
	{
		Load(4, "UpdateItemsStore");
		Host.Obj("Controls").GetComponent<Animator>().SetBool("Controls", true);
		Run("Cancel");
		Assert.False(Active("UpdateItemsStore"));
		Assert.False(Host.Obj("Controls").GetComponent<Animator>().GetBool("Controls"));
		Run("UpdateItemsStore", "MainStore");
		Assert.Equal(2, Scene);
	}
}
