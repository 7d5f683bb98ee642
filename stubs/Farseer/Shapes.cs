// Stand-in for Farseer Physics 3.x: fixture shapes and the fixture factory (plain, written from the game's calls).
using System;
using System.Collections.Generic;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;

namespace FarseerPhysics.Collision.Shapes
{
    // A shape in body coordinates. Collisions use only its bounding circle round the body origin.
    public abstract class Shape
    {
        public float Radius;   // bounding radius round the body origin
        public float Area;
    }

    public class CircleShape : Shape
    {
        public CircleShape(float radius)
        {
            Radius = radius;
            Area = (float)Math.PI * radius * radius;
        }
    }

    public class PolygonShape : Shape
    {
        public Vertices Vertices;

        public PolygonShape(Vertices vertices)
        {
            Vertices = vertices;
            Area = vertices.GetArea();
            for (int i = 0; i < vertices.Count; i++)
                Radius = Math.Max(Radius, vertices[i].Length());
        }
    }
}

namespace FarseerPhysics.Factories
{
    using FarseerPhysics.Collision.Shapes;

    // New bodies are static; their mass is density times the total shape area.
    public static class FixtureFactory
    {
        public static Fixture CreateCircle(World world, float radius, float density)
        {
            Body body = new Body(world);
            Fixture fixture = new Fixture(body, new CircleShape(radius));
            body.Mass = density * fixture.Shape.Area;
            return fixture;
        }

        // All pieces become fixtures of one new body.
        public static List<Fixture> CreateCompoundPolygon(World world, List<Vertices> list, float density)
        {
            Body body = new Body(world);
            List<Fixture> fixtures = new List<Fixture>();
            float area = 0;
            for (int i = 0; i < list.Count; i++)
            {
                Fixture fixture = new Fixture(body, new PolygonShape(list[i]));
                area += fixture.Shape.Area;
                fixtures.Add(fixture);
            }
            body.Mass = density * area;
            return fixtures;
        }
    }
}
