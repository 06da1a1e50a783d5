// Plain stand-in for the console: the operating system's buttons, restarts and exits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>The console's operating system: its reset and power buttons (held by the driver), restarting
	/// the game, and leaving it.</summary>
	public static class WiiOS
	{
		internal static bool mResetHeld, mPowerHeld;
		private static bool mRestartPending;

		/// <summary>Whether the console's reset button is held.</summary>
		public static bool resetButtonState { get { return mResetHeld; } }
		/// <summary>Whether the console's power button is held.</summary>
		public static bool powerButtonState { get { return mPowerHeld; } }

		/// <summary>Restarts the game at the end of the frame, as the console restarts the program: every object
		/// is destroyed, those kept by DontDestroyOnLoad too; the scripts' static fields start again from their
		/// initial values; the console's movie and remote settings are forgotten; and the first level is loaded.
		/// Only the values in WiiPersistentTypes (and the files saved) outlive it. Game time runs on. The
		/// restart code is the console's and unused here. The time scale and the sound's pause start again.</summary>
		public static void Restart(int inCode)
		{
			Debug.Log("The console restarts the game.");
			mRestartPending = true;
		}

		/// <summary>Turns the console off: the run ends.</summary>
		public static void ShutdownSystem() { End("The console shuts down."); }
		/// <summary>Leaves the game for the console's menu: the run ends.</summary>
		public static void ReturnToMenu() { End("The console returns to its menu."); }
		/// <summary>Leaves the game for the console's data management (to free NAND room): the run ends.</summary>
		public static void ReturnToDataManager() { End("The console goes to its data management."); }

		private static void End(string inWhat)
		{
			Debug.Log(inWhat);
			WiiMoviePlayer.Reset();
			Driver.pEnded = true;
		}

		/// <summary>A new run: the console as it is switched on (called by Driver.Setup).</summary>
		internal static void Reset()
		{
			mResetHeld = mPowerHeld = mRestartPending = false;
			WiiInput.Reset();
			WiiMoviePlayer.Reset();
			WiiPersistentTypes.ClearAll();
			WiiDrive.mState = WiiDrive.State.Ready;
			WiiAX.mMasterVolume = 1f;
		}

		/// <summary>Carries out a restart asked for this frame (called by the driver at the end of the frame,
		/// before a pending level load).</summary>
		internal static void EndOfFrame()
		{
			if (!mRestartPending) return;
			mRestartPending = false;
			foreach (GameObject go in GameObject.AllObjects(false))
				if (go && go.transform.parent == null) go.DestroyNow();
			Driver.mCoroutines.Clear();
			Driver.mInvokes.Clear();
			Driver.mDestroyQueue.Clear();
			Driver.mDelayedDestroys.Clear();
			Driver.mNewComponents.Clear();
			ResetScriptStatics();
			WiiInput.Restart();
			WiiMoviePlayer.Reset();
			GUI.Reset();
			Resources.Reset();
			Time.timeScale = 1f;
			AudioListener.pause = false;
			Driver.RequestLevel(Driver.pFirstLevel, false);
		}

		/// <summary>Puts the static fields of the game's scripts back to their initial values, as a new start of
		/// the program has them: every static field of the global-namespace classes of the script assemblies
		/// (those that use the engine and hold MonoBehaviours; not the engine, nor the host's own program) is
		/// cleared, then each class's static initialiser is run again (a class not yet set up is set up first,
		/// so its initialiser runs twice).</summary>
		internal static void ResetScriptStatics()
		{
			Assembly engine = typeof(WiiOS).Assembly;
			Assembly entry = Assembly.GetEntryAssembly();
			string engineName = engine.GetName().Name;
			List<Type> classes = new List<Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a == engine || a == entry || a.IsDynamic) continue;
				if (!a.GetReferencedAssemblies().Any(r => r.Name == engineName)) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				if (!types.Any(t => typeof(MonoBehaviour).IsAssignableFrom(t))) continue;
				classes.AddRange(types.Where(t => t.Namespace == null && !t.ContainsGenericParameters && !t.IsEnum
					&& !t.IsInterface && !t.FullName.Contains("<")));
			}
			const BindingFlags kStatics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type t in classes)
			{
				try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); }
				catch (TypeInitializationException e) { Driver.LogException(e.InnerException ?? e); }
			}
			foreach (Type t in classes)
				foreach (FieldInfo f in t.GetFields(kStatics))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					try { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); }
					catch (Exception) { }
				}
			foreach (Type t in classes)
			{
				if (t.TypeInitializer == null) continue;
				try { RunAgain(t.TypeInitializer); }
				catch (Exception e) { Driver.LogException(e); }
			}
		}

		/// <summary>Runs a class's static initialiser once more. The runtime runs one only once (invoking it
		/// through reflection does nothing after that), so its code is called directly.</summary>
		private static void RunAgain(ConstructorInfo inInitializer)
		{
			IntPtr code = inInitializer.MethodHandle.GetFunctionPointer();
			DynamicMethod call = new DynamicMethod("RunInitializerAgain", typeof(void), Type.EmptyTypes, typeof(WiiOS).Module, true);
			ILGenerator il = call.GetILGenerator();
			il.Emit(OpCodes.Ldc_I8, code.ToInt64());
			il.Emit(OpCodes.Conv_I);
			il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, typeof(void), Type.EmptyTypes, null);
			il.Emit(OpCodes.Ret);
			((Action)call.CreateDelegate(typeof(Action)))();
		}
	}
}
