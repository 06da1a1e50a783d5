using System;
using UnityEngine;

/// <summary>
/// The avatar creator's screen: its tabs open the part menus (BtnAmTop, BtnAmPants, BtnAmShoes,
/// BtnAmHats) and the style menus (BtnAmStyle for the current part's variation, BtnAmSkin,
/// BtnAmEyes, BtnAmMouth), which are UiAVMenus on the same object; one menu shows at a time. The
/// menus write what is chosen into the live avatar record (AvatarData), which BtnAmDone saves
/// before it goes on to _ExitLevel. At its start it reads the avatar parts table into AvPartAssets.
/// </summary>
public class UiAVCreator : UiInterface
{
	/// <summary>
	/// Shows the item ids as tooltips on the menus' buttons when set.
	/// </summary>
	public static GUISkin		_IDSkinStatic		= null;

	public TextAsset			_AvatarPartsTable	= null;
	/// <summary>
	/// The tutorials that a style button may start instead of flashing.
	/// </summary>
	public string[]				_FormTutorialNames	= new string[0];
	/// <summary>
	/// Drawn over the buttons of locked items.
	/// </summary>
	public Texture				_LockTexture		= null;
	public int[]				_StoreIDs			= new int[1];
	/// <summary>
	/// Played when a locked item is chosen.
	/// </summary>
	public AudioClip			_LockedVO			= null;
	public string				_ExitLevel			= "";

	[NonSerialized]
	public UiAVPartMenu			mCurrentPartMenu	= null;
	[NonSerialized]
	public CoIdleManager		mIdleManager		= null;

	public override void Awake()
	{
		base.Awake();
		mIdleManager = (CoIdleManager)GetComponent(typeof(CoIdleManager));
	}

	/// <summary>
	/// Takes the live avatar record (a new avatar's starts as the default one), reads the parts
	/// table and puts the menus in this screen, all hidden; the loading screen comes down.
	/// </summary>
	public override void Start()
	{
		base.Start();
		RsResourceManager.DestroyLoadScreen();
		AvatarData.Init();
		if (AvatarData.pInstance != null && AvatarData.pInstance.Part == null)
		{
			AvatarData.MakeDefault(AvatarData.pInstance);
		}
		AvPartAssets.Load(_AvatarPartsTable);
		foreach (UiAVMenu menu in GetComponents(typeof(UiAVMenu)))
		{
			menu.Initialize(this);
			menu.SetVisibility(false);
		}
	}

	public override void ProcessClicked(UiItem inItem)
	{
		switch (inItem.GetName())
		{
		case "BtnAmTop":
			OpenPartMenu((UiAVPartMenu)GetComponent(typeof(UiAVMenuTops)));
			break;
		case "BtnAmPants":
			OpenPartMenu((UiAVPartMenu)GetComponent(typeof(UiAVMenuLegs)));
			break;
		case "BtnAmShoes":
			OpenPartMenu((UiAVPartMenu)GetComponent(typeof(UiAVMenuShoes)));
			break;
		case "BtnAmHats":
			OpenPartMenu((UiAVPartMenu)GetComponent(typeof(UiAVMenuHats)));
			break;
		case "BtnAmStyle":
			// The style of the variation that the current part menu put on.
			if (mCurrentPartMenu != null)
			{
				OpenStyleMenu((UiAVStyleMenu)GetComponent(typeof(UiAVMenuStyle)));
			}
			break;
		case "BtnAmSkin":
			OpenStyleMenu((UiAVStyleMenu)GetComponent(typeof(UiAVMenuSkin)));
			break;
		case "BtnAmEyes":
			OpenStyleMenu((UiAVStyleMenu)GetComponent(typeof(UiAVMenuEyes)));
			break;
		case "BtnAmMouth":
			OpenStyleMenu((UiAVStyleMenu)GetComponent(typeof(UiAVMenuMouths)));
			break;
		case "BtnAmDone":
			AvatarData.Save();
			RsResourceManager.LoadLevel(_ExitLevel);
			break;
		}
		base.ProcessClicked(inItem);
	}

	/// <summary>
	/// Tells the player that the chosen item is locked.
	/// </summary>
	public void ProcessLockedFeedback()
	{
		if (_LockedVO != null)
		{
			SnChannel.Play(_LockedVO, "VO_Pool", 0, true);
		}
	}

	private void OpenPartMenu(UiAVPartMenu inMenu)
	{
		if (inMenu != null)
		{
			mCurrentPartMenu = inMenu;
			ShowMenu(inMenu);
			inMenu.OnSelect();
		}
	}

	private void OpenStyleMenu(UiAVStyleMenu inMenu)
	{
		if (inMenu != null)
		{
			ShowMenu(inMenu);
			inMenu.OnSelect(mCurrentPartMenu);
		}
	}

	/// <summary>
	/// Shows that menu and hides the others.
	/// </summary>
	private void ShowMenu(UiAVMenu inMenu)
	{
		foreach (UiAVMenu menu in GetComponents(typeof(UiAVMenu)))
		{
			menu.SetVisibility(menu == inMenu);
		}
		SelectMenu(inMenu);
	}
}
