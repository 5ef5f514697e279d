namespace RubiksCube {
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework.Input;

	/// <summary>
	/// Factory to Serve Random Rotations
	/// 
	/// e.g. Rotation chainOfFour = RotationFactory.GetRandomRotationChain( 4 );
	/// </summary>
	public sealed class RotationFactory {
		/// <summary>
		/// Gets a random rotation chain with specifeid count
		/// </summary>
		/// <param name="chainCount">How many rotations should go in this chain</param>
		/// <returns>A rotation chain with specified count</returns>
		public static Rotation GetRandomRotationChain( int chainCount ) {
			Rotation baseRotation = Rotation.Null;
			if( chainCount > 0 ) {
				baseRotation = GetRandomRotation();
				Rotation prevRotation = baseRotation;
				// The loop adds chainCount - 1 rotations after the first one, so the chain holds
				// chainCount rotations. For example, a count of 3 gives 3 turns.
				for( int i = 1; i < chainCount; i++ ) {
					Rotation nextRotation = GetRandomRotation();
					// A new pick is drawn again whenever it is the opposite of the previous turn,
					// so no step simply undoes the one before it.
					while( nextRotation.Opposite( prevRotation ) ) {
						nextRotation = GetRandomRotation();
					};
					prevRotation.next = nextRotation;
					prevRotation = prevRotation.next;
				}
			}
			return baseRotation;
		}

		/// <summary>
		/// Gets a random rotation
		/// </summary>
		private static Rotation GetRandomRotation() {
			List<Rotation.Type> types = Util.GetValues<Rotation.Type>();
			// Random.Next(n) returns 0..n-1, so every value of Rotation.Type can be picked, but a
			// layer index of Cubes - 1 is not: with the other two layers it turns the whole cube,
			// which Solved can't tell from no turn, so it adds nothing to a scramble.
			int index = Random.Next( types.Count );
			Rotation.Type type = types[index];
			index = Random.Next( RubiksCube.Cubes - 1 );
			Rotation rotation = new Rotation( type, index );
			return rotation;
		}

		/// <summary>
		/// Test chain function
		/// </summary>
		/// <returns>Test rotation chain</returns>
		internal static Rotation GetTestChain() {
			Rotation rotation = new Rotation( Rotation.Type.Down, 0 );
			rotation.next = new Rotation( Rotation.Type.Left, 1 );
			return rotation;
		}

		/// <summary>
		/// Random number generator
		/// </summary>
		private static readonly Random Random = new Random( DateTime.Now.Millisecond );
	}
}
