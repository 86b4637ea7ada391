/*
 * Runs an in-game text console. Update reads the keyboard each frame, toggles the console with the
 * activate key and builds the input line. On Enter it looks up the first word in a dictionary of
 * registered delegates and calls that delegate with the split words. Draw paints a translucent
 * panel holding the TextLog output, the prompt with a blinking cursor and a sorted list of
 * completions, which Tab copies into the input. All state is static and built by Initialise, which
 * must run before any other member and also sets up DebugText and DebugShapes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Debugging
{
    /// <summary>
    /// Simple command processing class which can call methods based on strings dervied from where it's being used.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// One registered command: its help text, the delegate run with the split input words, and
        /// an optional source of suggestions, called with the index of the argument being typed (0
        /// for the word after the command name).
        /// </summary>
        struct Command
        {
            public string Description;
            public Action<string[]> Delegate;
            /// <summary>
            /// May be null; UpdateCommandHelp then offers no suggestions for arguments.
            /// </summary>
            public Func<int, string[]> Arguements;

            public Command(string description, Action<string[]> action, Func<int, string[]> arguements)
            {
                this.Description = description;
                this.Delegate = action;
                this.Arguements = arguements;
            }
        }

        /// <summary>
        /// Pressing this key, detected on its down edge, shows or hides the console. SpecialCase
        /// does not treat it as a character key, so the press that opens the console adds nothing
        /// to the input.
        /// </summary>
        const Keys activateKey = Keys.OemEight;
        
        //Commands mapped from name -> delegate
        private static Dictionary<string, Command> commands;

        /// <summary>
        /// Boolean switches shared with the rest of the library, such as ConsoleEnabled and the
        /// DebugText switches; the console's set and get commands edit them.
        /// </summary>
        private static Options vars;

        /// <summary>
        /// Each Update compares this snapshot with previousState to find keys pressed this frame;
        /// previousState is only advanced at the end of Update.
        /// </summary>
        private static KeyboardState currentState;
        private static KeyboardState previousState;
        /// <summary>
        /// Whether the console is open; it has no effect while ConsoleEnabled is off.
        /// </summary>
        private static bool active;
        /// <summary>
        /// The line being typed; it is cleared after each Enter.
        /// </summary>
        private static string input;

        private static TextLog log;
        private static Game game;
        private static Texture2D background;
        private static SpriteBatch spriteBatch;
        private static SpriteFont font;

        /// <summary>
        /// Set by any new key and cleared when the input is empty; it gates both the rebuilding and
        /// the drawing of helpList.
        /// </summary>
        private static bool commandsHelpVisible;
        /// <summary>
        /// Completions for the last word of the input, kept sorted, so AutoFill takes the first
        /// entry.
        /// </summary>
        private static List<string> helpList;
        private static Pulser cursor;
        private static DelayedPulser keyRepeat;
        /// <summary>
        /// A run of spaces at least a twentieth of the back buffer wide, put before every log line
        /// and the prompt.
        /// </summary>
        private static string indent;

        /// <summary>
        /// Guards the commands, the input and the log. C# locks are re-entrant, so Write may be
        /// called while Update already holds this lock.
        /// </summary>
        private static object syncLock;

        public static Options Vars
        {
            get { return vars; }
        }

        public static string CurrentInputText
        {
            get { return input; }
        }

        public static bool IsActive
        {
            // Options lower-cases the name and yields false for a name never set.
            get { return active && vars["ConsoleEnabled"]; }
        }

        /// <summary>
        /// Must run once before Update, Draw, Write or RegisterCommand, since they all use the
        /// objects created here.
        /// </summary>
        public static void Initialise(Game game)
        {
            Commands.game = game;
            input = ""; //Init the input
            vars = new Options();
            commands = new Dictionary<string, Command>();
            // syncLock has to exist before RegisterDefaultCommands, because RegisterCommand locks
            // on it.
            syncLock = new object();
            RegisterDefaultCommands();

            //Init the keystates
            previousState = Keyboard.GetState();

            //Load the font and init the log.
            ResourceContentManager cm = new ResourceContentManager(game.Services, ContentResource.ResourceManager);
            font = cm.Load<SpriteFont>("Consolas");
            PresentationParameters p = game.GraphicsDevice.PresentationParameters;
            // The log spans the full width and the top third of the back buffer; at 1280 by 720
            // that is 1280 by 240 pixels.
            log = new TextLog(0, 0, p.BackBufferWidth, p.BackBufferHeight / 3, 1.0f, font, game.GraphicsDevice);

            // A 1 by 1 black texture at alpha 191 of 255 (about 75% opaque); Draw and DrawHelp
            // stretch it into translucent panels.
            background = new Texture2D(game.GraphicsDevice, 1, 1, 1, TextureUsage.None, SurfaceFormat.Color);
            background.SetData(new Color[]{ new Color(0, 0, 0, 191)});
            
            helpList = new List<string>();

            cursor = new Pulser(true, TimeSpan.FromSeconds(0.7));
            keyRepeat = new DelayedPulser(false, TimeSpan.FromSeconds(0.1), TimeSpan.FromSeconds(0.7));

            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            indent = "";
            // Adds spaces until the indent is at least BackBufferWidth / 20 pixels wide, using
            // integer division; an 800-pixel-wide buffer gives 40 pixels.
            while (font.MeasureString(indent).X < p.BackBufferWidth / 20)
                indent += " ";

            // Stored under the lower-case key consoleenabled, which is the form set and get see.
            vars["ConsoleEnabled"] = true;

            // These run last because DebugText.Initialise writes to Vars, which must already
            // exist.
            DebugText.Initialise(game);
            DebugShapes.Initialise(game);
        }

        /// <summary>
        /// Names are lower-cased to match PerformCommand, which lower-cases the input. Registering
        /// a name again replaces the earlier entry. This overload gives the command no argument
        /// suggestions.
        /// </summary>
        public static void RegisterCommand(string name, Action<string[]> command, string description)
        {
            lock (syncLock)
            {
                name = name.ToLower();
                Command toAdd = new Command(description, command, null);
                if (!commands.ContainsKey(name))
                    commands.Add(name, toAdd);
                else commands[name] = toAdd;
            }
        }

        /// <summary>
        /// Works like the overload above, but also trims the name and keeps possibleArguements for
        /// completion.
        /// </summary>
        public static void RegisterCommand(string name, Action<string[]> command, string description, Func<int, string[]> possibleArguements)
        {
            lock (syncLock)
            {
                name = name.ToLower().Trim();
                Command toAdd = new Command(description, command, possibleArguements);
                if (!commands.ContainsKey(name))
                    commands.Add(name, toAdd);
                else commands[name] = toAdd;
            }
        }


        public static void Write(object item)
        {
            Write(item, true);
        }

        /// <summary>
        /// With furtherIndent false the line gets no extra space; PerformCommand uses this for the
        /// echoed command, so replies sit one column to the right of it.
        /// </summary>
        private static void Write(object item, bool furtherIndent)
        {
            lock (syncLock)
            {
                if (furtherIndent)
                    log.AddLine(indent + " " + item.ToString(), Color.White);
                else
                    log.AddLine(indent + item.ToString(), Color.White);
            }
        }

        /// <summary>
        /// Draws nothing unless the console is open and enabled. The panel covers the log plus one
        /// line for the prompt row at y = log.Height. The log is drawn last with its own batch,
        /// because TextLog.Draw swaps the device viewport.
        /// </summary>
        public static void Draw()
        {
            if (!active || !vars["ConsoleEnabled"]) return;
            string drawString = indent + ">" + input;
            // The cursor shows only during the on half of the blink.
            if (cursor.IsSignalled) drawString += '|';
            
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            spriteBatch.Draw(background, new Rectangle(0, 0, log.Width, log.Height + font.LineSpacing), Color.White);
            spriteBatch.DrawString(font, drawString, new Vector2(0, log.Height), Color.White);
            DrawHelp();
            spriteBatch.End();

            log.Draw();
        }

        /// <summary>
        /// Draws completions in a panel under the prompt, two pixels wider than the widest entry.
        /// </summary>
        private static void DrawHelp()
        {
            if (!commandsHelpVisible) return;
            int width = 0;
            for (int i = 0; i < helpList.Count; i++)
                width = (int)Math.Max(width, font.MeasureString(helpList[i]).X);
            // Starts under the first typed character, past the indent and the '>' sign, one line
            // below the prompt.
            Vector2 position = new Vector2(font.MeasureString(indent+">").X, log.Height + font.LineSpacing);

            spriteBatch.Draw(background, new Rectangle((int)position.X - 1, (int)position.Y + 1, width + 2, helpList.Count * font.LineSpacing), Color.White);
            
            for (int i = 0; i < helpList.Count; i++)
            {
                spriteBatch.DrawString(font, helpList[i], position, Color.White);
                position.Y += font.LineSpacing;
            }
        }

        /// <summary>
        /// Holds the lock for the whole frame's input handling, including any command run by Enter.
        /// While the game window is inactive or the console is disabled, nothing is read and
        /// previousState keeps its old value.
        /// </summary>
        public static void Update()
        {
            lock (syncLock)
            {
                if (!vars["ConsoleEnabled"] || !game.IsActive) return;
                currentState = Keyboard.GetState();

                // This toggle runs before UpdateInput, so the press that opens the console is also
                // seen there as a new key, where it adds no character.
                if (IsKeyNew(activateKey))
                    active = !active;

                if (active)
                    UpdateInput();

                previousState = currentState;
            }
        }

        /// <summary>
        /// Gives correct results only inside Update, between reading currentState and copying it to
        /// previousState.
        /// </summary>
        private static bool IsKeyNew(Keys key)
        {
            return currentState.IsKeyDown(key) && previousState.IsKeyUp(key);
        }

        /// <summary>
        /// Handles keys that went down this frame: character keys append text, Enter runs the
        /// command and Tab completes. Any new key, even Shift, makes help visible. Backspace is
        /// handled separately so it can repeat while held.
        /// </summary>
        private static void UpdateInput()
        {
            bool inputChanged = false;
            bool shiftPressed = currentState.IsKeyDown(Keys.LeftShift) || currentState.IsKeyDown(Keys.RightShift);
            Keys[] pressed = currentState.GetPressedKeys();
            for ( int i = 0; i < pressed.Length; i++)
            {
                Keys key = pressed[i];
                // A held key counts once, on the frame it goes down; character keys never repeat.
                if (!IsKeyNew(key))
                    continue;


                if (SpecialCase(key))
                {
                    if (key == Keys.Enter)
                    {
                        PerformCommand();
                    }
                    else if (key == Keys.Tab)
                    {
                        AutoFill();
                    }
                }
                else
                    input += KeyToChar(key, shiftPressed);
            
                commandsHelpVisible = true;
                inputChanged = true;
            }

            // Backspace deletes once on its down edge and restarts keyRepeat's 0.7 s delay. While
            // it is held, each time keyRepeat turns on, one more character goes and the pulser is
            // reset without the delay, so further deletes come about every 0.1 s.
            if (currentState.IsKeyDown(Keys.Back))
            {
                if (!previousState.IsKeyDown(Keys.Back))
                {
                    if (input.Length > 0) input = input.Remove(input.Length - 1, 1);
                    keyRepeat.Reset(false, true);
                }
                else if (input.Length > 0 && keyRepeat.IsSignalled)
                {
                    input = input.Remove(input.Length - 1, 1);
                    keyRepeat.Reset(false, false);
                }
            }

            // Restarting the blink in its on state keeps the cursor visible while keys are being
            // pressed.
            if (inputChanged) cursor.Reset(true);

            // An empty line hides the suggestions, and UpdateCommandHelp then leaves helpList as
            // it was.
            if (input.Length == 0) commandsHelpVisible = false;
            UpdateCommandHelp();
        }

        /// <summary>
        /// Replaces the last space-separated word with the first suggestion, using helpList from
        /// the previous UpdateInput call. For example, "set con" with suggestion "consoleenabled"
        /// becomes "set consoleenabled", and "comm" becomes "commands".
        /// </summary>
        private static void AutoFill()
        {
            if (helpList.Count == 0) return;
            int index = input.LastIndexOf(' ');
            if (index == -1)
            {
                input = helpList[0];
            }
            else
            {
                input = input.Substring(0, index);
                input += ' ' + helpList[0];
            }
        }

        /// <summary>
        /// Rebuilds helpList from the input. With no space yet it offers command names that start
        /// with the input; otherwise it asks the command's Arguements about the position of the
        /// last word and keeps entries that start with that word.
        /// </summary>
        private static void UpdateCommandHelp()
        {
            if (!commandsHelpVisible) return;

            helpList.Clear();
            string[] args = input.Split(' ');

            if (args.Length > 1)
            {
                string command = args[0];
                // An unknown command name leaves the list empty; the name is looked up as typed,
                // without lower-casing.
                if (!commands.ContainsKey(command)) return;
                Command comm = commands[command];
                if (comm.Arguements != null)
                    helpList.AddRange(comm.Arguements(args.Length - 2));
                string arg = args[args.Length - 1];
                // A trailing space gives an empty last word, which every entry starts with, so all
                // suggestions show.
                helpList.RemoveAll(s => !s.StartsWith(arg));
            }
            else
            {
                foreach (string command in commands.Keys)
                    helpList.Add(command);

                helpList.RemoveAll(s => !s.StartsWith(input));
            }

            helpList.Sort();
        }

        /// <summary>
        /// Returns false for keys that KeyToChar turns into characters and true for all others,
        /// such as Enter, Tab, Back, Shift and the activate key; of those, only Enter and Tab do
        /// anything in UpdateInput.
        /// </summary>
        private static bool SpecialCase(Keys key)
        {
            // This list must match what KeyToChar maps, or a key yields a space.
            if (key >= Keys.A && key <= Keys.Z
            || key >= Keys.D0 && key <= Keys.D9 || key == Keys.Space || key == Keys.OemTilde || key == Keys.OemMinus || key == Keys.OemPipe || key == Keys.OemOpenBrackets || key == Keys.OemCloseBrackets
            || key == Keys.OemSemicolon || key == Keys.OemQuotes || key == Keys.OemComma || key == Keys.OemPeriod || key == Keys.OemQuestion || key == Keys.OemPlus)
                return false;
            
            return true;
        }

        /// <summary>
        /// THIS METHOD IS FUCKING RIDICULOUS but I cbf to find a better way of doing it.
        /// </summary>
        /// <param name="key">Keyboard key</param>
        /// <param name="shiftPressed">Shift down?</param>
        /// <returns>The alphanumeric/symbol representation</returns>
        private static char KeyToChar(Keys key, bool shiftPressed)
        {
            // Stays a space for any key that no branch matches.
            char c = ' ';

            // Letter keys use the enum name, a single capital letter, lower-cased when Shift is
            // up. The shifted symbols follow a layout where Shift+2 gives '"', Shift+3 gives '£'
            // and Shift with the quote key gives '@'.
            if (key >= Keys.A && key <= Keys.Z)
            {
                if (shiftPressed)
                    c = key.ToString()[0];
                else
                    c = key.ToString().ToLower()[0];
            }
            else if (key >= Keys.D0 && key <= Keys.D9 && !shiftPressed)
            {
                // For example, D7 gives '0' + 7 = '7'.
                c = (char)('0' + (key - Keys.D0));
            }

            else if (key == Keys.D1 && shiftPressed) c = '!';
            else if (key == Keys.D2 && shiftPressed) c = '"';
            else if (key == Keys.D3 && shiftPressed) c = '£';
            else if (key == Keys.D4 && shiftPressed) c = '$';
            else if (key == Keys.D5 && shiftPressed) c = '%';
            else if (key == Keys.D6 && shiftPressed) c = '^';
            else if (key == Keys.D7 && shiftPressed) c = '&';
            else if (key == Keys.D8 && shiftPressed) c = '*';
            else if (key == Keys.D9 && shiftPressed) c = '(';
            else if (key == Keys.D0 && shiftPressed) c = ')';
            else if (key == Keys.OemTilde)           c = shiftPressed ? '~' : '#';
            else if (key == Keys.OemMinus)           c = shiftPressed ? '_' : '-';
            else if (key == Keys.OemPipe)            c = shiftPressed ? '|' : '\\';
            else if (key == Keys.OemOpenBrackets)    c = shiftPressed ? '{' : '[';
            else if (key == Keys.OemCloseBrackets)   c = shiftPressed ? '}' : ']';
            else if (key == Keys.OemSemicolon)       c = shiftPressed ? ':' : ';';
            else if (key == Keys.OemQuotes)          c = shiftPressed ? '@' : '\'';
            else if (key == Keys.OemComma)           c = shiftPressed ? '<' : ',';
            else if (key == Keys.OemPeriod)          c = shiftPressed ? '>' : '.';
            else if (key == Keys.OemQuestion)        c = shiftPressed ? '?' : '/';
            else if (key == Keys.OemPlus)            c = shiftPressed ? '+' : '=';

            return c;
        }

        /// <summary>
        /// The line is lower-cased and split on single spaces, so repeated spaces produce empty
        /// words. The whole array, command name first, goes to the delegate, so handlers read their
        /// arguments from index 1. The input is cleared whether or not the command was found.
        /// </summary>
        private static void PerformCommand()
        {
            if (input.Length == 0) return;
            input = input.ToLower();
            string[] args = input.Split(' ');
            // Echoes the command to the log without the extra indent.
            Write(">" + input, false);

            args[0].Trim();
            if (commands.ContainsKey(args[0]))
            {
                //Recursion!
                Action<string[]> perform = commands[args[0]].Delegate;
                // The caller must hold syncLock, taken in Update, or Exit throws. The delegate
                // runs unlocked, so other threads may use the console meanwhile. The lock is taken
                // again before input is reset, or before a handler's exception leaves.
                Monitor.Exit(syncLock);
                try
                {
                    perform(args);
                }
                finally
                {
                    Monitor.Enter(syncLock);
                }
            }
            else
                Write("Command not recognised. Type \"commands\" to view all commands.");

            // By this point the lock is held again, retaken in the finally above.
            input = "";
        }

        private static void RegisterDefaultCommands()
        {
            RegisterCommand("help", Help, "Gets the description of a command.", HelpArgs);
            RegisterCommand("set", SetOption, "Sets the value of an option. Useage: set [option] [value]", SetOptionHelp);
            RegisterCommand("get", GetOption, "Gets the value of an option. Useage: get [option]", GetOptionHelp);
            RegisterCommand("commands", ListCommands, "Lists every command.");
        }

        /// <summary>
        /// args[0] is "help" itself, so a single word means no command name was given.
        /// </summary>
        private static void Help(string[] args)
        {
            if (args.Length == 1)
                Write("Usage: help [commandname] for a description of the command.");
            else
            {
                // args[1] is already lower-case from PerformCommand, which matches the stored
                // names.
                if (commands.ContainsKey(args[1]))
                    Write(args[1] + ": " + commands[args[1]].Description);
                else
                    Write("Command not recognised. Type \"commands\" to view all commands.");
            }
        }

        private static void ListCommands(string[] args)
        {
            foreach (string name in commands.Keys)
                Write(name);
        }

        /// <summary>
        /// Suggests every command name for the first argument of help and nothing after it.
        /// </summary>
        private static string[] HelpArgs(int i)
        {
            if (i == 0)
            {
                string[] s = new string[commands.Keys.Count];
                commands.Keys.CopyTo(s, 0);
                return s;
            }
            else return new string[0];
        }

        /// <summary>
        /// Needs an option name and a value and returns silently with fewer words. Accepted values
        /// are 1, true or yes and 0, false or no; since the input is lower-cased, "YES" also works.
        /// </summary>
        private static void SetOption(string[] args)
        {
            if (args.Length < 3) return;
            // IsDefined compares the name as given; the lower-cased input matches the lower-case
            // keys Options stores.
            if (!vars.IsDefined(args[1]))
            {
                Write(args[1] + " is not a defined option.");
            }
            else
            {
                bool val;
                if (args[2] == "1" || args[2] == "true" || args[2] == "yes") val = true;
                else if (args[2] == "0" || args[2] == "false" || args[2] == "no") val = false;
                else
                {
                    Write(args[2] + " is not a possible value for " + args[1]);
                    return;
                }
                vars[args[1]] = val;
            }
        }

        /// <summary>
        /// Prints True or False, the bool's ToString form, and returns silently if no name is
        /// given.
        /// </summary>
        private static void GetOption(string[] args)
        {
            if (args.Length < 2) return;
            if (!vars.IsDefined(args[1]))
            {
                Write(args[1] + " is not a defined option.");
            }
            else
                Write(args[1] + ": " + vars[args[1]].ToString());
        }

        /// <summary>
        /// Index 0 suggests option names, index 1 the words yes and no, and later positions
        /// nothing.
        /// </summary>
        private static string[] SetOptionHelp(int i)
        {
            if (i == 0) return vars.GetOptionNames();
            else if (i == 1) return new string[]{"yes", "no"};
            else return new string[0];
        }

        private static string[] GetOptionHelp(int i)
        {
            if (i == 0) return vars.GetOptionNames();
            else return new string[0];
        }
    }
}
