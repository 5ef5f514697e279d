using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RubiksCube {

	/// <summary>
	/// Camera class
	/// </summary>
	public sealed class Camera {
		/// <summary>
		/// Camera Position vector
		/// </summary>
		private Vector3 cameraPosition = new Vector3(0, 0, DefaultDistance);

		/// <summary>
		/// Camera Look At Vector
		/// </summary>
		private Vector3 cameraLookAt = new Vector3(0, 0, 0);

		/// <summary>
		/// Camera View Matrix
		/// </summary>
		private Matrix cameraViewMatrix = Matrix.Identity;

		/// <summary>
		/// Camera Projection Matrix
		/// </summary>
		private Matrix cameraProjectionMatrix = Matrix.Identity;

		/// <summary>
		/// Camera distance from origin
		/// </summary>
		private float cameraDistance = -DefaultDistance;

		/// <summary>
		/// Camera pan angle
		/// </summary>
		private float cameraYAngle = 180f;

		/// <summary>
		/// Camera elevation ( or swivel ) angle.
		/// </summary>
		private float cameraXAngle = 10f;

		/// <summary>
		/// Max Camera X angle.
		/// Too high an angle will cause camera to flip in the same direction
		/// </summary>
		public static readonly float MaxCameraXAngle = 80f;

		/// <summary>
		/// Min Camera X angle.
		/// Too low an angle will cause camera to flip in the same direction		
		/// </summary>
		public static readonly float MinCameraXAngle = 10f;

		/// <summary>
		/// Camera Name
		/// </summary>
		private readonly string name;

		/// <summary>
		/// Default Camera distance
		/// 120f means minimum distance from origin to camera
		/// Increase this value to have buffer space for zooming in.
		/// </summary>
		private static readonly float DefaultDistance = 120f;

		/// <summary>
		/// Graphics Device Manager
		/// </summary>
		private GraphicsDeviceManager graphics;
	
		/// <summary>
		/// Camera Names and corresponding Locations
		/// 
		/// Front = Right is Red  Up is White
		/// Back = Right is Orange Up is White
		/// Left = Right is Blue Up is White
		/// Right = Right is Green Up is White
		/// </summary>
		public enum CameraLocation {
			Front,
			Back,
			Left,
			Right
		};

		/// <summary>
		/// Construct a camera object, identifiable by a name
		/// </summary>
		/// <param name="name">Camera Name</param>
		/// <param name="distance">Camera distance from origin</param>
		public Camera( GraphicsDeviceManager graphics, string name, float distance ) {
			// The distance is stored before Reset because Reset builds the starting position from
			// it; the name is set after, so Reset never depends on it.
			this.cameraDistance = distance;
			// Reset also reads the viewport aspect ratio, so the graphics device must already
			// exist when a camera is constructed.
			Reset( graphics );
			this.name = name;
		}

		/// <summary>
		/// Construct a camera object with the default name and distance
		/// </summary>
		/// <param name="graphics">Graphics device manager</param>
		public Camera( GraphicsDeviceManager graphics )
			: this( graphics, "DefaultCamera", -DefaultDistance ) {
		}

		/// <summary>
		/// Camera Name
		/// </summary>
		public string Name {
			get {
				return this.name;
			}
		}

		/// <summary>
		/// Camera distance from origin
		/// </summary>
		public float Distance {
			get {
				return cameraDistance;
			}
			set {
				this.cameraDistance = value;
				RecalculateCameraPosition();
			}
		}

		/// <summary>
		/// Gets the View Matrix of the camera
		/// </summary>
		public Matrix ViewMatrix {
			get {
				return this.cameraViewMatrix;
			}
		}

		/// <summary>
		/// Gets the Projection Maxtrix of the camera
		/// </summary>
		public Matrix ProjectionMatrix {
			get {
				return this.cameraProjectionMatrix;
			}
		}

		/// <summary>
		/// Recalculate Camera position vector based on distance from origin, and up/down/left/right elevation angles
		/// </summary>
		private void RecalculateCameraPosition() {
			// Every setter ends here, so the view matrix always matches the current distance, pan,
			// elevation and look-at point.
			cameraPosition = GetCameraPosition( cameraDistance, cameraYAngle, cameraXAngle );
			this.cameraViewMatrix = Matrix.CreateLookAt( cameraPosition, cameraLookAt, Vector3.Up );
		}

		/// <summary>
		/// Gets camera position vector for the specified camera parameters.
		/// </summary>
		/// <param name="distance">Camera distance from origin</param>
		/// <param name="angleY">Camera pan angle (This controls the location of camera)</param>
		/// <param name="angleX">Camera up/down angle (This controls the elevation of camera)</param>
		/// <returns>Camera position vector</returns>
		public Vector3 GetCameraPosition( float distance, float angleY, float angleX ) {
			// The eye starts on the Z axis at the given distance. It is tilted by the elevation
			// first, then turned by the pan, then moved to the look-at point. The default distance
			// is negative, so with pan 180 the eye ends up on the positive Z side.
			Vector3 eye = new Vector3( 0, 0, distance );
			Matrix matrix = Matrix.CreateRotationX( MathHelper.ToRadians( angleX ) ) *
							Matrix.CreateRotationY( MathHelper.ToRadians( angleY ) ) *
							Matrix.CreateTranslation( LookAt );
			return Vector3.Transform( eye, matrix );
		}

		/// <summary>
		/// The camera's pan angle
		/// </summary>
		public float Angle {
			get {
				return cameraYAngle;
			}
			set {
				cameraYAngle = value;
				NormalizeCameraAngle();
				RecalculateCameraPosition();
			}
		}

		/// <summary>
		/// The camera's elevation
		/// </summary>
		public float Elevation {
			get {
				return cameraXAngle;
			}
			set {
				cameraXAngle = value;
				// Elevation is clamped to 10..80 degrees so that it never reaches 90, where the
				// eye would line up with Vector3.Up and the look-at view would flip.
				if( cameraXAngle > MaxCameraXAngle ) {
					cameraXAngle = Camera.MaxCameraXAngle;
				}
				if( cameraXAngle < MinCameraXAngle ) {
					cameraXAngle = Camera.MinCameraXAngle;
				}
				RecalculateCameraPosition();
			}
		}

		/// <summary>
		/// Return camera location as a CameraLocation enum.
		/// </summary>
		public CameraLocation Location {
			get {
				CameraLocation cameraIs = CameraLocation.Front;
				// The 45-degree boundaries are checked in order. Exactly 225 and 315 count as
				// Right, and 45 and 135 count as Left.
				if( ( cameraYAngle >= 225f ) && ( cameraYAngle <= 315f ) ) {
					cameraIs = CameraLocation.Right;
				}
				else if( ( ( cameraYAngle >= 0f ) && ( cameraYAngle < 45f ) )
						 || ( ( cameraYAngle > 315f ) && ( cameraYAngle < 360f ) ) ) {
					cameraIs = CameraLocation.Back;
				}
				else if( ( cameraYAngle > 135f ) && ( cameraYAngle < 225f ) ) {
					cameraIs = CameraLocation.Front;
				}
				else if( ( cameraYAngle >= 45f ) && ( cameraYAngle <= 135f ) ) {
					cameraIs = CameraLocation.Left;
				}
				return cameraIs;
			}
		}

		/// <summary>
		/// Gets or Sets the object the camera is looking at
		/// </summary>
		public Vector3 LookAt {
			get {
				return cameraLookAt;
			}
			set {
				// The stored position is shifted by the old-minus-new offset, but the
				// recalculation that follows rebuilds it from the angles and the new look-at point
				// anyway.
				Vector3 diff = cameraLookAt - value;
				cameraLookAt = value;
				cameraPosition = cameraPosition + diff;
				RecalculateCameraPosition();
			}
		}

		/// <summary>
		/// Wraps negative camera pan angles into the positive range
		/// </summary>
		private void NormalizeCameraAngle() {
			// The remainder brings any angle inside ±360, so 400 becomes 40; a negative one such
			// as -30 then becomes 330.
			cameraYAngle = cameraYAngle % 360f;
			if( cameraYAngle < 0 ) {
				cameraYAngle = 360 + cameraYAngle;
			}
		}

		/// <summary>
		/// Reset camera to certain defaults
		/// </summary>
		internal void Reset( GraphicsDeviceManager graphics ) {
			this.graphics = graphics;
			cameraPosition = new Vector3( 0, 0, this.cameraDistance );
			cameraLookAt = new Vector3( 0, 0, 0 );
			cameraViewMatrix = Matrix.Identity;
			// Reset restores pan 180 and elevation 10 but keeps the current distance. Callers that
			// want a new elevation must set it after calling Reset.
			cameraYAngle = 180f;
			cameraXAngle = 10f;
			// The 45-degree field of view uses the viewport's aspect ratio at this moment. If the
			// viewport changes size, Reset must be called again to rebuild the projection.
			this.cameraProjectionMatrix = Matrix.CreatePerspectiveFieldOfView( MathHelper.ToRadians( 45 ),
														  graphics.GraphicsDevice.Viewport.AspectRatio,
														  1, 10000 );
			RecalculateCameraPosition();
		}

		/// <summary>
		/// Project a 3d point to 2d screen
		/// </summary>
		/// <param name="point">The point to project</param>
		/// <returns>The projected 2d point</returns>
		public Vector2 Project( Vector3 point ) {
			Vector3 projection = graphics.GraphicsDevice.Viewport.Project( point, cameraProjectionMatrix, cameraViewMatrix, Matrix.Identity );
			return new Vector2( projection.X, projection.Y );
		}

		/// <summary>
		/// Measure the on-screen size of a square as if placed on Origin (0,0,0)
		/// </summary>
		/// <param name="width">Square width to measure</param>
		/// <param name="height">Square height to measure</param>
		/// <returns>The projected dimension of the square</returns>
		public Vector2 Measure( float width, float height ) {
			Vector2 dimension = new Vector2();

			// The size is the projected difference between (width, height, 0) and the origin,
			// taken as absolute values, so the result does not depend on which way the screen axes
			// point.
			Vector3 point = new Vector3( width, height, 0 );
			Vector2 pt1 = this.Project( point );

			point = new Vector3( 0, 0, 0 );
			Vector2 pt2 = this.Project( point );

			dimension = pt1 - pt2;

			dimension.X = Math.Abs( dimension.X );
			dimension.Y = Math.Abs( dimension.Y );

			return dimension;
		}

		/// <summary>
		/// Calculates the world coordinates for a specified 2D point
		/// </summary>
		public Vector3 Unproject( Vector2 point ) {
			Viewport viewport = graphics.GraphicsDevice.Viewport;
			Vector3 worldPosition = viewport.Unproject( new Vector3( point, 0 ), cameraProjectionMatrix, cameraViewMatrix, Matrix.Identity );
			// Only X is scaled by the negated distance. Y and Z are returned as the viewport
			// unprojected them at depth 0.
			worldPosition.X = worldPosition.X * -cameraDistance;
			return worldPosition;
		}
	}
}
