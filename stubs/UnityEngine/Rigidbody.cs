// Plain stand-in for the engine: a rigid body's values; there is no physics simulation.
namespace UnityEngine
{
	/// <summary>A rigid body's values; there is no simulation, but forces and torques change the velocities as the engine's do.</summary>
	public class Rigidbody : Component
	{
		/// <summary>Velocity in world units a second.</summary>
		public Vector3 velocity;
		/// <summary>Angular velocity in radians a second.</summary>
		public Vector3 angularVelocity;
		/// <summary>Linear drag.</summary>
		public float drag;
		/// <summary>Angular drag.</summary>
		public float angularDrag = 0.05f;
		/// <summary>Mass.</summary>
		public float mass = 1f;
		/// <summary>Whether the body is moved only by its transform, not by forces.</summary>
		public bool isKinematic;
		/// <summary>Whether gravity would pull it.</summary>
		public bool useGravity = true;
		/// <summary>The inertia along each axis, which torques divide by.</summary>
		public Vector3 inertiaTensor = Vector3.one;

		/// <summary>Adds a force, over one physics step.</summary>
		public void AddForce(Vector3 inForce) { AddForce(inForce, ForceMode.Force); }

		/// <summary>Changes the velocity by the force as the mode says (a kinematic body is not moved by forces).</summary>
		public void AddForce(Vector3 inForce, ForceMode inMode)
		{
			if (isKinematic) return;
			float m = Mathf.Max(mass, 1e-7f);
			velocity += Change(inForce, inMode, new Vector3(m, m, m));
		}

		/// <summary>Adds a torque, over one physics step.</summary>
		public void AddTorque(Vector3 inTorque) { AddTorque(inTorque, ForceMode.Force); }

		/// <summary>Changes the angular velocity by the torque as the mode says (a kinematic body is not turned by torques).</summary>
		public void AddTorque(Vector3 inTorque, ForceMode inMode)
		{
			if (isKinematic) return;
			angularVelocity += Change(inTorque, inMode, inertiaTensor);
		}

		/// <summary>Moves the body to the position.</summary>
		public void MovePosition(Vector3 inPosition) { transform.position = inPosition; }

		/// <summary>Turns the body to the rotation.</summary>
		public void MoveRotation(Quaternion inRotation) { transform.rotation = inRotation; }

		/// <summary>Wakes the body: nothing sleeps, as nothing is simulated.</summary>
		public void WakeUp() { }

		/// <summary>The velocity change: Force and Impulse divide by the inertia, Force and Acceleration act over one physics step.</summary>
		private static Vector3 Change(Vector3 inAmount, ForceMode inMode, Vector3 inInertia)
		{
			switch (inMode)
			{
				case ForceMode.Force: return Divide(inAmount, inInertia) * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return inAmount * Time.fixedDeltaTime;
				case ForceMode.Impulse: return Divide(inAmount, inInertia);
				default: return inAmount;
			}
		}

		private static Vector3 Divide(Vector3 inA, Vector3 inB)
		{
			return new Vector3(inB.x != 0f ? inA.x / inB.x : 0f, inB.y != 0f ? inA.y / inB.y : 0f, inB.z != 0f ? inA.z / inB.z : 0f);
		}
	}
}
