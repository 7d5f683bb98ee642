// Stand-in for Farseer Physics 3.x: world, bodies, fixtures and contacts (plain, written from the game's calls).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics.Contacts;

namespace FarseerPhysics.Dynamics
{
    public enum BodyType { Static, Kinematic, Dynamic }

    [Flags]
    public enum CollisionCategory
    {
        None = 0, All = int.MaxValue,
        Cat1 = 1, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5,
        Cat7 = 1 << 6, Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11,
        Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14, Cat16 = 1 << 15, Cat17 = 1 << 16,
        Cat18 = 1 << 17, Cat19 = 1 << 18, Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21,
        Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24, Cat26 = 1 << 25, Cat27 = 1 << 26,
        Cat28 = 1 << 27, Cat29 = 1 << 28, Cat30 = 1 << 29, Cat31 = 1 << 30
    }

    // Returning false from any handler turns off the collision response while the contact lasts.
    public delegate bool CollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class Body
    {
        public BodyType BodyType { get; set; }
        public Vector2 Position;
        public float Rotation;             // radians
        public float Mass;
        public object UserData;
        public Vector2 LinearVelocity;
        public float LinearDamping;

        internal List<Fixture> Fixtures = new List<Fixture>();
        internal float AngularVelocity;
        internal Vector2 Force;
        internal float Torque;

        // New bodies are static and added to the world.
        internal Body(World world)
        {
            BodyType = BodyType.Static;
            world.Bodies.Add(this);
        }

        // Forces and torque act during the next World.Step, then are cleared.
        public void ApplyForce(Vector2 force)
        {
            Force = Force + force;
        }

        public void ApplyTorque(float torque)
        {
            Torque += torque;
        }

        // Largest bounding radius of the body's fixtures.
        internal float Radius()
        {
            float radius = 0;
            for (int i = 0; i < Fixtures.Count; i++)
                radius = Math.Max(radius, Fixtures[i].Shape.Radius);
            return radius;
        }
    }

    public class Fixture
    {
        public Body Body;
        public Shape Shape;
        public float Friction = 0.2f;      // stored only; the stand-in has no friction
        public float Restitution;
        public CollisionCategory CollisionCategories = CollisionCategory.Cat1;
        public CollisionCategory CollidesWith = CollisionCategory.All;

        // Raised once when this fixture starts to touch another, own fixture first.
        public event CollisionEventHandler OnCollision;

        internal Fixture(Body body, Shape shape)
        {
            Body = body;
            Shape = shape;
            body.Fixtures.Add(this);
        }

        // Calls every handler; false if any of them returned false.
        internal bool RaiseOnCollision(Fixture other, Contact contact)
        {
            bool enabled = true;
            if (OnCollision == null)
                return enabled;
            foreach (CollisionEventHandler handler in OnCollision.GetInvocationList())
            {
                if (!handler(this, other, contact))
                    enabled = false;
            }
            return enabled;
        }
    }

    public class World
    {
        public Vector2 Gravity;
        internal List<Body> Bodies = new List<Body>();
        private List<Contact> contacts = new List<Contact>();   // pairs touching after the last step

        public World(Vector2 gravity)
        {
            Gravity = gravity;
        }

        // Removes the body, its fixtures and its contacts; a body not in the world is ignored.
        public void RemoveBody(Body body)
        {
            if (!Bodies.Remove(body))
                return;
            for (int i = contacts.Count - 1; i >= 0; i--)
            {
                if (contacts[i].FixtureA.Body == body || contacts[i].FixtureB.Body == body)
                    contacts.RemoveAt(i);
            }
        }

        public void Step(float dt)
        {
            // Move dynamic bodies, then clear forces and torque of all bodies.
            for (int i = 0; i < Bodies.Count; i++)
            {
                Body body = Bodies[i];
                if (body.BodyType == BodyType.Dynamic)
                {
                    float invMass = body.Mass > 0 ? 1 / body.Mass : 0;
                    body.LinearVelocity = body.LinearVelocity + (body.Force * invMass + Gravity) * dt;
                    body.LinearVelocity = body.LinearVelocity * (1 / (1 + dt * body.LinearDamping));
                    body.Position = body.Position + body.LinearVelocity * dt;

                    float radius = body.Radius();
                    float inertia = body.Mass * radius * radius / 2;
                    if (inertia > 0)
                        body.AngularVelocity += body.Torque / inertia * dt;
                    body.Rotation += body.AngularVelocity * dt;
                }
                body.Force = new Vector2();
                body.Torque = 0;
            }

            // Collect the fixtures first, so handlers cannot change the lists being walked.
            List<Fixture> fixtures = new List<Fixture>();
            for (int i = 0; i < Bodies.Count; i++)
                fixtures.AddRange(Bodies[i].Fixtures);

            List<Contact> touching = new List<Contact>();
            for (int i = 0; i < fixtures.Count; i++)
            {
                for (int j = i + 1; j < fixtures.Count; j++)
                {
                    Fixture a = fixtures[i];
                    Fixture b = fixtures[j];
                    if (a.Body == b.Body)
                        continue;
                    if (a.Body.BodyType != BodyType.Dynamic && b.Body.BodyType != BodyType.Dynamic)
                        continue;
                    if ((a.CollisionCategories & b.CollidesWith) == 0 || (b.CollisionCategories & a.CollidesWith) == 0)
                        continue;

                    Vector2 delta = b.Body.Position - a.Body.Position;
                    float distance = delta.Length();
                    float reach = a.Shape.Radius + b.Shape.Radius;
                    if (distance >= reach)
                        continue;

                    Contact contact = FindContact(a, b);
                    if (contact == null)
                    {
                        // They start to touch: raise both events, own fixture first.
                        contact = new Contact(a, b);
                        bool enabledA = a.RaiseOnCollision(b, contact);
                        bool enabledB = b.RaiseOnCollision(a, contact);
                        contact.Enabled = enabledA && enabledB;
                    }
                    touching.Add(contact);
                    if (contact.Enabled)
                        Separate(contact, delta, distance, reach);
                }
            }
            contacts = touching;
        }

        private Contact FindContact(Fixture a, Fixture b)
        {
            for (int i = 0; i < contacts.Count; i++)
            {
                Contact c = contacts[i];
                if ((c.FixtureA == a && c.FixtureB == b) || (c.FixtureA == b && c.FixtureB == a))
                    return c;
            }
            return null;
        }

        // Pushes the bodies apart by their inverse masses and bounces them if they approach.
        private static void Separate(Contact contact, Vector2 delta, float distance, float reach)
        {
            Body a = contact.FixtureA.Body;
            Body b = contact.FixtureB.Body;
            float invA = a.BodyType == BodyType.Dynamic && a.Mass > 0 ? 1 / a.Mass : 0;
            float invB = b.BodyType == BodyType.Dynamic && b.Mass > 0 ? 1 / b.Mass : 0;
            float invSum = invA + invB;
            if (invSum == 0)
                return;

            // Normal from A to B; bodies at the same spot are pushed apart along Y.
            Vector2 normal = distance > 0 ? delta / distance : new Vector2(0, 1);
            float overlap = reach - distance;
            a.Position = a.Position - normal * (overlap * invA / invSum);
            b.Position = b.Position + normal * (overlap * invB / invSum);

            Vector2 relative = b.LinearVelocity - a.LinearVelocity;
            float approach = relative.X * normal.X + relative.Y * normal.Y;
            if (approach < 0)
            {
                float restitution = Math.Max(contact.FixtureA.Restitution, contact.FixtureB.Restitution);
                float impulse = -(1 + restitution) * approach / invSum;
                a.LinearVelocity = a.LinearVelocity - normal * (impulse * invA);
                b.LinearVelocity = b.LinearVelocity + normal * (impulse * invB);
            }
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    using FarseerPhysics.Dynamics;

    // A touching pair of fixtures.
    public class Contact
    {
        public Fixture FixtureA;
        public Fixture FixtureB;
        internal bool Enabled = true;   // false if a handler turned the response off

        internal Contact(Fixture fixtureA, Fixture fixtureB)
        {
            FixtureA = fixtureA;
            FixtureB = fixtureB;
        }
    }
}

namespace FarseerPhysics.Dynamics.Joints
{
    // Placeholder so the game's using directive compiles; nothing here is used.
    internal class JointsPlaceholder
    {
    }
}
