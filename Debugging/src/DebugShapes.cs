using Microsoft.Xna.Framework;

namespace Debugging
{
    public static class DebugShapes
    {
        /// <summary>
        /// Like DebugText.Initialise, this writes into Commands.Vars, so Commands.Initialise must
        /// create vars before calling this.
        /// </summary>
        internal static void Initialise(Game game)
        {
            Commands.Vars["DebugShapesEnabled"] = true;
        }
    }
}
