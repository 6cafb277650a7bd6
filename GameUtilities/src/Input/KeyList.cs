/*
 * Pairs the keyboard keys and gamepad buttons bound to one input command.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Buttons = Microsoft.Xna.Framework.Input.Buttons;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace GameUtilities.Input
{
    public class KeyList
    {
        public List<Keys> KeyboardKeys;
        public List<Buttons> GamePadButtons;
    }
}
