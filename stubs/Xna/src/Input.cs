// A plain stand-in for the XNA Framework's input: the keyboard is standard input, and no gamepad
// is connected.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// One character of standard input is typed a frame: its key is down for that frame and up the
    /// next, so that every press is new.
    /// </summary>
    public static class Keyboard
    {
        private static ConcurrentQueue<char> typing;
        private static volatile bool inputEnded;
        private static KeyboardState state;

        internal static bool AllTyped
        {
            get { return typing.IsEmpty; }
        }

        internal static bool HasEnded
        {
            get { return inputEnded && typing.IsEmpty; }
        }

        /// <summary>
        /// Returns the state that NextFrame last set, so it stays the same for the whole frame,
        /// unlike XNA, whose Keyboard.GetState reads the keyboard as it is at the moment of the
        /// call.
        /// </summary>
        public static KeyboardState GetState()
        {
            return state;
        }

        internal static void Start(TextReader input)
        {
            ConcurrentQueue<char> queue = new ConcurrentQueue<char>();
            typing = queue;
            inputEnded = false;
            state = new KeyboardState();
            Thread reader = new Thread(() =>
            {
                int c;
                while ((c = input.Read()) != -1)
                    queue.Enqueue((char)c);
                inputEnded = true;
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Returns whether input was used this frame. Characters without a key are skipped.
        /// </summary>
        internal static bool NextFrame()
        {
            if (state.GetPressedKeys().Length > 0)
            {
                state = new KeyboardState();
                return false;
            }
            char c;
            bool used = false;
            while (state.GetPressedKeys().Length == 0 && typing.TryDequeue(out c))
            {
                used = true;
                Keys[] keys = KeysFor(c);
                if (keys != null) state = new KeyboardState(keys);
            }
            return used;
        }

        private static Keys[] KeysFor(char c)
        {
            if (c >= 'a' && c <= 'z') return new Keys[] { Keys.A + (c - 'a') };
            if (c >= 'A' && c <= 'Z') return new Keys[] { Keys.LeftShift, Keys.A + (c - 'A') };
            if (c >= '0' && c <= '9') return new Keys[] { Keys.D0 + (c - '0') };
            switch (c)
            {
                case ' ': return new Keys[] { Keys.Space };
                case '.': return new Keys[] { Keys.OemPeriod };
                case '\n': case '\r': return new Keys[] { Keys.Enter };
                case '\t': return new Keys[] { Keys.Tab };
                case '\b': return new Keys[] { Keys.Back };
                case '`': return new Keys[] { Keys.OemEight };
            }
            return null;
        }
    }

    public struct KeyboardState
    {
        private Keys[] pressed;

        public KeyboardState(params Keys[] keys)
        {
            pressed = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return Array.IndexOf(GetPressedKeys(), key) >= 0;
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }

        public Keys[] GetPressedKeys()
        {
            return pressed == null ? new Keys[0] : (Keys[])pressed.Clone();
        }
    }

    /// <summary>
    /// XNA's numbers, which the console's key checks rely on.
    /// </summary>
    public enum Keys
    {
        Back = 8, Tab = 9, Enter = 13, Space = 32,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift = 160, RightShift = 161,
        OemSemicolon = 186, OemPlus = 187, OemComma = 188, OemMinus = 189, OemPeriod = 190, OemQuestion = 191, OemTilde = 192,
        OemOpenBrackets = 219, OemPipe = 220, OemCloseBrackets = 221, OemQuotes = 222, OemEight = 223
    }

    /// <summary>
    /// No gamepad is connected, so every button reads Released.
    /// </summary>
    public static class GamePad
    {
        /// <summary>
        /// The player index is ignored here, unlike XNA, where it chooses which controller is read.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(); }
        }
    }

    public struct GamePadButtons
    {
        public ButtonState Back
        {
            get { return ButtonState.Released; }
        }
    }

    public enum ButtonState
    {
        Released, Pressed
    }
}
