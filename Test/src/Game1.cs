using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using ParallelTasks;

namespace Test
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class Game1 : Microsoft.Xna.Framework.Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;

		public Game1()
		{
			graphics = new GraphicsDeviceManager( this );
			Content.RootDirectory = "Content";
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// Commands is initialised with this game before any command is registered.
			Debugging.Commands.Initialise( this );
			Debugging.Commands.RegisterCommand( "tasked.for", ForLoop, "Tests the Tasked.For loop. tasked.for [numIterations]" );
			Debugging.Commands.RegisterCommand( "task", Task, "Tests the task runtime" );
			TaskRuntime.Initialize();

			base.Initialize();
		}

		// Just to test a single task...
		private class TestTask : Task
		{
			protected override void PerformAction()
			{
				System.Diagnostics.Debug.WriteLine( "TestTask completed." );
			}
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch( GraphicsDevice );
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update( GameTime gameTime )
		{
			// Allows the game to exit
			if( GamePad.GetState( PlayerIndex.One ).Buttons.Back == ButtonState.Pressed )
				Exit();

			Debugging.Commands.Update();
			base.Update( gameTime );
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw( GameTime gameTime )
		{
			graphics.GraphicsDevice.Clear( Color.CornflowerBlue );

			Debugging.Commands.Draw();
			base.Draw( gameTime );
		}

		static void MathWork()
		{
			// Just a useless bit of work 
			Random x = new Random();
			double val = 0;
			for( int i = 0; i != int.MaxValue; ++i )
			{
				val += Math.Sqrt( x.NextDouble() );
			}
		}

		void ForLoop( string[] args )
		{
			// The count is read from the second element; with only one element no count was given
			// and nothing runs.
			if( args.Length == 1 )
				return;

			int iterations;
			// A count that does not parse leaves the command doing nothing.
			if( !int.TryParse( args[ 1 ], out iterations ) )
				return;

			int counter = 0;
			Tasked.For( 0, iterations, i =>
			   {
				   // The body runs on several threads at once, so the shared count is raised
				   // atomically; the printed values need not come out in order.
				   System.Threading.Interlocked.Increment( ref counter );
				   System.Diagnostics.Debug.WriteLine( counter );
			   } );
		}

		void Task( string[] args )
		{
			if( args.Length == 1 )
				return;

			int iterations;
			if( !int.TryParse( args[ 1 ], out iterations ) )
				return;

			// Zero or a negative count makes every loop below skip, so no task is made.
			List<TestTask> tasks = new List<TestTask>();
			for( int i = 0; i < iterations; ++i )
				tasks.Add( new TestTask() );

			// Every task is started before any is waited on, so they can run side by side instead
			// of one after another.
			for( int i = 0; i < iterations; ++i )
				tasks[ i ].Start();

			for( int i = 0; i < iterations; ++i )
				tasks[ i ].Wait();

			for( int i = 0; i < iterations; ++i )
				tasks[ i ].Wait();
		}
	}
}
