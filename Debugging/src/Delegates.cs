/*
 * Declares a generic delegate type that takes an int and returns a T.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Debugging
{
    /// <summary>
    /// Inside namespace Debugging, this Func&lt;T&gt; is used in place of System.Func&lt;T&gt;.
    /// </summary>
    public delegate T Func<T>(int i);
}
