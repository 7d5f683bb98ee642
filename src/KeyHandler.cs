using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace Asteroid_Command
{
	/// <summary>
	/// This class allows you to determine whether keys are pressed at any given time.
	/// </summary>
	public class KeyHandler
    {
        /// <summary>
        /// Determines whether a given key has been pressed.
        /// </summary>
        /// <param name="k"> The key that is being tested </param>
        /// <returns> Whether that key is pressed </returns>
        public bool IsKeyPressed(Key k)
		{
			int keyIndex = (int)k;
			// Keys outside the tracked range read as not pressed instead of throwing.
			if(keyIndex < 0 || keyIndex > keyStates.GetUpperBound(0)) return false;
            return keyStates[keyIndex];
		}

        /// <summary>
        /// Reset all keys to unpressed.
        /// </summary>
		public void ClearKeyPresses()
		{
			for(int i = 0; i < keyStates.Length; i++)
				keyStates[i] = false;
		}

        /// <summary>
        /// Register with a UserControl to start updating key states and clear all keys when it loses focus.
        /// </summary>
        /// <param name="target"> The UserControl to register with. </param>
		public void HookEvents(UserControl target)
		{
            // Starts from a clean state so no key reads as held from before hooking.
            ClearKeyPresses();
            target.KeyDown += new KeyEventHandler(OnKeyDown);
			target.KeyUp += new KeyEventHandler(OnKeyUp);
			target.LostFocus += new RoutedEventHandler(LostFocus);
		}

        /// <summary>
        /// Un-register with a UserControl to stop updating key states.
        /// </summary>
        /// <param name="target"> The UserControl to un-register with. </param>
		public void UnhookEvents(UserControl target)
		{
			target.KeyDown -= new KeyEventHandler(OnKeyDown);
			target.KeyUp -= new KeyEventHandler(OnKeyUp);
			target.LostFocus -= new RoutedEventHandler(LostFocus);
		}

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            keyStates[(int)e.Key] = false;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            keyStates[(int)e.Key] = true;
        }
		
		/// <summary>
		/// Helper method that simply passes calls on to the ClearKeyPresses method.
		/// </summary>
		private void LostFocus(object sender, EventArgs e)
		{
			// Keys released while the control had no focus send no KeyUp, so all keys are cleared
			// here to avoid a stuck key.
			this.ClearKeyPresses();
		}

        // This array holds the pressed states of all keys
        private bool[] keyStates = new bool[300];
    }
}
