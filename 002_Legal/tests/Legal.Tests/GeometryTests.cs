using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Legal.Geometry;
using Xunit;

namespace Legal.Tests
{
    public class GeometryTests
    {
        private static void Near(double expected, double actual, double tolerance = 1e-9)
        {
            Assert.InRange(actual, expected - tolerance, expected + tolerance);
        }

        private static void Near(Point3D expected, Point3D actual, double tolerance = 1e-9)
        {
            Near(expected.X, actual.X, tolerance);
            Near(expected.Y, actual.Y, tolerance);
            Near(expected.Z, actual.Z, tolerance);
        }

        [Fact]
        public void BSpline_CurvePassesThroughItsDataPoints()
        {
            var points = new List<Point3D> { new Point3D(0, 0, 0), new Point3D(1, 2, 0), new Point3D(3, 1, 1), new Point3D(4, 4, 2) };
            var spline = new BSpline();
            List<Point3D> curve = spline.Execute(points, 5);
            Assert.Equal(3 * 5 + 1, curve.Count);
            Assert.Equal(2 * (points.Count - 1), spline.special_points.Count);
            for (int i = 0; i < points.Count; i++)
                Near(points[i], curve[i * 5]);
        }

        [Fact]
        public void BSplineSurface_FitsAPlaneWithItsNormalAndGridCorners()
        {
            // A 3x3 grid on the plane z = x + y; the fitted surface keeps to the plane.
            var points = new List<Point3D>();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    points.Add(new Point3D(i, j, i + j));
            var surface = new BSplineSurface();
            List<SurfacePatch> patches = surface.Execute(points, 3, 3, 2);
            Assert.Equal(2 * 2 * 2 * 2 * 2, patches.Count);
            double s = 1 / Math.Sqrt(3);
            foreach (SurfacePatch patch in patches)
            {
                for (int k = 0; k < 3; k++) Near(patch.V[k].X + patch.V[k].Y, patch.V[k].Z, 1e-9);
                Near(1, Math.Abs(patch.V[3].X / s), 1e-9);
                Near(patch.V[3].X, patch.V[3].Y);
                Near(-patch.V[3].X, patch.V[3].Z);
            }
            Near(new Point3D(0, 0, 0), surface.GetGrid(0, 0));
            Near(new Point3D(2, 2, 4), surface.GetGrid(4, 4));
            // Outside the grid it gives the index back with 255.
            Near(new Point3D(9, 9, 255), surface.GetGrid(9, 9));
        }

        [Fact]
        public void World2Sceen_ProjectionModes()
        {
            // A new domain projects with the starting eye (400, 400, 400) before any Eye is set;
            // the depth is the eye's distance from the origin.
            AppDomain fresh = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            fresh.DoCallBack(() => AppDomain.CurrentDomain.SetData("z", Coordination.World2Sceen(new Point3D(0, 0, 0)).Z));
            Near(400 * Math.Sqrt(3), (double)fresh.GetData("z"));
            AppDomain.Unload(fresh);

            Coordination.Scale = 2;
            Coordination.Eye = new Point3D(10, 0, 0);
            var up = new Point3D(0, 0, 1);
            try
            {
                Coordination.Mode = ProjectMode.Project;
                // Looking along -X with Z up: the world up axis points up the screen (negative Y),
                // 10 deep from the eye.
                Near(new Point3D(0, -2, 10), Coordination.World2Sceen(up));
                Near(new Point3D(-2, 0, 10), Coordination.World2Sceen(new Point3D(0, 1, 0)));

                // Perspective scales by the eye's height over the depth: the same sideways offset
                // shows three times as large at a third of the depth.
                Coordination.Mode = ProjectMode.Perspective;
                Coordination.Eye = new Point3D(10, 0, 10);
                Near(-2 * Math.Sqrt(2), Coordination.World2Sceen(new Point3D(5, 1, 5)).X);
                Near(-2 * Math.Sqrt(2) / 3, Coordination.World2Sceen(new Point3D(-5, 1, -5)).X);

                // Any other mode is a flat orthographic view.
                Coordination.Mode = (ProjectMode)2;
                Near(new Point3D(6, -8, 0), Coordination.World2Sceen(new Point3D(3, 4, 5)));
            }
            finally
            {
                Coordination.Mode = ProjectMode.Project;
                Coordination.Scale = 5;
                Coordination.Eye = new Point3D(400, 400, 400);
            }
        }

        [Fact]
        public void Matrices_LookAtRotateAndPerspectiveAgree()
        {
            var eye = new Point3D(3, 4, 5);
            double[,] look = Algebra.MatrixLookAtLH(eye, new Point3D(0, 0, 0), new Vector(0, 0, 1));
            // With W = 1 the eye goes to the origin; the target lies straight ahead on +Z.
            double[] e = Enumerable.Range(0, 3).Select(i => eye.X * look[0, i] + eye.Y * look[1, i] + eye.Z * look[2, i] + look[3, i]).ToArray();
            Near(0, e[0]); Near(0, e[1]); Near(0, e[2]);
            Near(new Point3D(0, 0, Math.Sqrt(50)), new Point3D(look[3, 0], look[3, 1], look[3, 2]));

            // 90 degrees about Z turns X into Y (row vectors on the left).
            double[,] rot = Algebra.Rotate3DMatrix(0, 0, 1, Math.PI / 2);
            Near(new Point3D(0, 1, 0), Algebra.Project(rot, new Point3D(1, 0, 0)));

            // ProjectMatrix takes degrees, PerspectiveMatrix radians with a zero perspective row.
            double[,] pm = Algebra.ProjectMatrix(90, 30);
            double[,] pp = Algebra.PerspectiveMatrix(Math.PI / 2, Math.PI / 6, 0, 0, 0);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    Near(pm[i, j], pp[i, j]);

            // The two eye transforms are one matrix built two ways.
            double[,] a = Algebra.EyePerspectiveTransform(eye.V);
            double[,] b = Algebra.PerspectiveAtEye(eye);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    Near(a[i, j], b[i, j]);
            // The origin lands in the middle of the screen.
            double[] centre = Algebra.Transform3D(a, eye.V, new double[] { 0, 0, 0 });
            Near(0, centre[0]); Near(0, centre[1]);

            // The frustum maps the near plane to depth -1 and the far plane to +1.
            double[,] f = Algebra.Perspective(-1, 1, -1, 1, 1, 10);
            Near(-1, (f[2, 2] * -1 + f[2, 3]) / (f[3, 2] * -1));
            Near(1, (f[2, 2] * -10 + f[2, 3]) / (f[3, 2] * -10));
        }

        [Fact]
        public void LightModel_AddsLightTermsAndClampsTo0And255()
        {
            Coordination.Eye = new Point3D(0, 0, 10);
            Coordination.Lights.Clear();
            try
            {
                var normal = new Point3D(0, 0, 1);
                var origin = new Point3D(0, 0, 0);
                // A candle 2 above a black point, seen from above: (Ka + Kd + Ks) * 255 / 2².
                Coordination.Lights.Add(new Light { Type = LightType.Candle, Location = new Point3D(0, 0, 2) });
                double[] c = Coordination.LightModel(new Material { OriginalColor = Color.Black }, origin, normal);
                Near(255 * 1.0 / 4, c[0]);

                // Sunshine adds its full terms and the sum is clamped to 255.
                Coordination.Lights[0].Type = LightType.SunShine;
                c = Coordination.LightModel(new Material(), origin, normal);
                Assert.Equal(new double[] { 255, 255, 255 }, c);

                // Negative factors are clamped to 0.
                Coordination.Lights.Clear();
                c = Coordination.LightModel(new Material { Ke = -1 }, origin, normal);
                Assert.Equal(new double[] { 0, 0, 0 }, c);
            }
            finally
            {
                Coordination.Lights.Clear();
                Coordination.Eye = new Point3D(400, 400, 400);
            }
        }

        [Fact]
        public void EdgeIntersection_CrossingEdgesMeetTouchingOnesDoNot()
        {
            Point3D p;
            Assert.True(Algebra.EdgeIntersection(new Point3D(0, 0, 0), new Point3D(2, 2, 0), new Point3D(0, 2, 0), new Point3D(2, 0, 0), out p));
            Near(new Point3D(1, 1, 0), p);
            // Sharing an end point is touching, not crossing.
            Assert.False(Algebra.EdgeIntersection(new Point3D(0, 0, 0), new Point3D(1, 1, 0), new Point3D(1, 1, 0), new Point3D(2, 0, 0), out p));
            // Parallel edges and edges whose boxes do not overlap.
            Assert.False(Algebra.EdgeIntersection(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(0, 1, 0), new Point3D(2, 1, 0), out p));
            Assert.False(Algebra.EdgeIntersection(new Point3D(0, 0, 0), new Point3D(1, 1, 0), new Point3D(5, 5, 0), new Point3D(6, 4, 0), out p));
            // A vertical edge is measured along Y.
            Assert.True(Algebra.EdgeIntersection(new Point3D(1, -1, 0), new Point3D(1, 1, 0), new Point3D(0, 0, 0), new Point3D(2, 0, 0), out p));
        }

        [Fact]
        public void Circle3P_GivesCentreAndRadiusOrMinusOneForCollinearPoints()
        {
            Point3D centre;
            Near(Math.Sqrt(2), Algebra.Circle3P(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(0, 2, 0), out centre));
            Near(new Point3D(1, 1, 0), centre);
            Near(5, Algebra.Circle3P2D(5, 0, -5, 0, 0, 5, out centre));
            Near(new Point3D(0, 0, 0), centre);
            Assert.Equal(-1, Algebra.Circle3P2D(0, 0, 1, 1, 2, 2, out centre));
            Near(new Point3D(1, 1, 0), centre);
        }

        [Fact]
        public void SpaceGeometry_NormalsAnglesDistancesAndPlaneCuts()
        {
            Near(new Point3D(0, 0, 1), Algebra.TriangleNormalize(new Point3D(0, 0, 0), new Point3D(2, 0, 0), new Point3D(0, 3, 0)));
            Near(Math.PI / 2, Algebra.AngleOfEdge(0, 1));
            Near(-Math.PI / 2, Algebra.AngleOfEdge(0, 0));
            Near(3 * Math.PI / 4, Algebra.AngleOfEdge(-1, 1));
            Near(-3 * Math.PI / 4, Algebra.AngleOfEdge(-1, -1));
            Near(5, Algebra.Distance(new Point3D(0, 0, 0), new Point3D(3, 4, 0)));
            Assert.Equal(0, Algebra.Distance(new Point3D(0, 0, 0), new Point3D(0.001, 0, 0)));

            double[] cut;
            Assert.True(Algebra.LineFaceIntPoint(new double[] { 0, 0, 0 }, new double[] { 4, 2, 2 }, 1, out cut));
            Assert.Equal(new double[] { 2, 1, 1 }, cut);
            Assert.False(Algebra.LineFaceIntPoint(new double[] { 0, 0, 0 }, new double[] { 4, 2, 2 }, 3, out cut));

            // Raising a cubic triangle net that holds the barycentric u = i/3 gives i/4.
            var v = new double[5, 5, 5, 3];
            for (int i = 0; i <= 3; i++)
                for (int j = 0; i + j <= 3; j++)
                    v[i, j, 3 - i - j, 0] = i / 3.0;
            double[,,,] t;
            Algebra.TriangleControlProgressive(v, out t);
            for (int i = 0; i <= 4; i++)
                for (int j = 0; i + j <= 4; j++)
                    Near(i / 4.0, t[i, j, 4 - i - j, 0]);
        }

        [Fact]
        public void Vectors_CrossDotNormalizeAndPointOperators()
        {
            Vector x = new Vector(1, 0, 0), y = new Vector(0, 1, 0);
            Vector z = Algebra.VectorCrossProduct(x, y);
            Assert.Equal(new double[] { 0, 0, 1, 0 }, z.V);
            Assert.Equal(0, Algebra.VectorDotProduct(x, y));
            Assert.Equal(3, Algebra.VectorDotProduct(new Point3D(1, 2, 3), new Vector(1, 1, 0)));
            Vector n = Algebra.VectorNormalize(new Vector(3, 0, 4, 7));
            Assert.Equal(new double[] { 0.6, 0, 0.8, 0 }, n.V);

            var a = new Point3D(1, 2, 3);
            var b = new Point3D(4, 6, 3);
            Near(new Point3D(5, 8, 6), a + b);
            Near(new Point3D(-3, -4, 0), a - b);
            Near(new Point3D(0.5, 1, 1.5), a / 2);
            Near(5, a | b);
            Near(25, a * new Point3D(2, 4, 5));
            Near(new Point3D(0, 0, 1), new Point3D(1, 0, 0) ^ new Point3D(0, 1, 0));
            Near(new Point3D(0.6, 0.8, 0), ~new Point3D(3, 4, 0));
        }

        [Fact]
        public void Chase_SolvesPlainOpenAndLoopTridiagonalSystems()
        {
            // Each system has the solution (1, 2, 3, 4); diagonal 4, neighbours 1.
            Func<double[]> ones = () => new double[] { 1, 1, 1, 1 };
            Func<double[]> fours = () => new double[] { 4, 4, 4, 4 };
            double[] x = NumericMethod.Chase(3, ones(), fours(), ones(), new double[] { 6, 12, 18, 19 });
            for (int i = 0; i < 4; i++) Near(i + 1, x[i], 1e-12);

            // Open: row 0 is (4, 1, 1) on x0..x2, row 3 is (1, 1, 4) on x1..x3.
            x = NumericMethod.ChaseOpen(3, new double[] { 4, 1, 1, 1 }, new double[] { 1, 4, 4, 1 }, new double[] { 1, 1, 1, 4 }, new double[] { 9, 12, 18, 21 });
            for (int i = 0; i < 4; i++) Near(i + 1, x[i], 1e-12);

            // Loop: row 0 also holds x3, row 3 also holds x0.
            x = NumericMethod.ChaseLoop(3, ones(), fours(), ones(), new double[] { 10, 12, 18, 20 });
            for (int i = 0; i < 4; i++) Near(i + 1, x[i], 1e-12);
            // Rows whose three coefficients all differ; the solution is (1, 2, 3, 4, 5).
            x = NumericMethod.ChaseLoop(4, new double[] { 2, 1, 3, 1, 2 }, new double[] { 7, 8, 9, 6, 7 }, new double[] { 1, 2, 1, 3, 1 }, new double[] { 19, 23, 37, 42, 44 });
            for (int i = 0; i < 5; i++) Near(i + 1, x[i], 1e-12);
        }

        [Fact]
        public void Gaus_SolvesWithPivotingAndRefusesASingularMatrix()
        {
            double[] a = { 0, 2, 1, 1, 1, 1, 2, 1, 0 };
            double[] b = { 7, 6, 4 };
            Assert.Equal(1, NumericMethod.Gaus(a, ref b, 3));
            Near(1, b[0], 1e-12); Near(2, b[1], 1e-12); Near(3, b[2], 1e-12);

            double[] s = { 1, 2, 2, 4 };
            double[] sb = { 1, 2 };
            Assert.Equal(0, NumericMethod.Gaus(s, ref sb, 2));
        }

        [Fact]
        public void MatrixMultiAndNormalOf3Points()
        {
            Vector v = NumericMethod.MatrixMulti(2, new Vector(1, 2, 0, 0), new double[,] { { 1, 2 }, { 3, 4 } });
            Assert.Equal(new double[] { 7, 10, 0, 0 }, v.V);
            Near(new Point3D(0, 0, -1), NumericMethod.NormalOf3Points(new Point3D(0, 0, 0), new Point3D(0, 5, 0), new Point3D(2, 0, 0)));
        }
    }
}
