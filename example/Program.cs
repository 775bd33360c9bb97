// The engine's part: loads the main menu scene from the scripts of src/, then reads clicks, one a line,
// "Object Method [argument]"; after each line one second of game time passes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuScene
{
	// Builds and wakes the main menu scene as the editor would; its first frame is still to come.
	public static GameObject Load()
	{
		var mainScripts = new GameObject("MainScripts") { tag = "MainScripts" };
		mainScripts.AddComponent<EnergyManager>();
		mainScripts.AddComponent<DiamondManager>();
		mainScripts.AddComponent<GoogleMobileAdsDemoScript>();
		mainScripts.AddComponent<AdmobManager>().VideoAdAlertPopup = Popup("VideoAdAlertPopup");
		mainScripts.AddComponent<IAPManager>();

		var store = new GameObject("StorePopup").AddComponent<StorePopupController>();
		foreach (var field in typeof(StorePopupController).GetFields())
			if (field.FieldType == typeof(Text))
				field.SetValue(store, new GameObject(field.Name).AddComponent<Text>());
		store.Exchange = new GameObject("ExchangePopup");

		var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
		menu.BottomMenuAC = new GameObject("BottomMenu").AddComponent<Animator>();
		menu.BackBtn = new GameObject("BackBtn");
		menu.SettingsPopup = Popup("SettingsPopup");
		menu.StorePopup = store.gameObject;

		var nativeAd = new GameObject("NativeAd");
		nativeAd.AddComponent<shownative>();
		Engine.Load(mainScripts, menu.gameObject, nativeAd, Popup("DamageAlertPopup"));
		return mainScripts;
	}

	static GameObject Popup(string name)
	{
		var popup = new GameObject(name);
		popup.AddComponent<DamageAlertPopupScript>();
		return popup;
	}

	static void Main()
	{
		var mainScripts = Load();
		for (var line = ""; line != null; line = Console.ReadLine())
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var target = words.Length > 0 ? GameObject.Find(words[0]) : null;
			try
			{
				if (target != null)
					target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
				else if (words.Length > 0)
					Console.WriteLine("No object named " + words[0]);
			}
			catch (Exception e)
			{
				Console.WriteLine((e.InnerException ?? e).Message);
			}
			Engine.Run(1);
			Console.WriteLine($"Energy {mainScripts.GetComponent<EnergyManager>().Energy}, Diamond {mainScripts.GetComponent<DiamondManager>().Diamond}");
		}
	}
}
