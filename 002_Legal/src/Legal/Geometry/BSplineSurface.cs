/*
 * Builds a bicubic B-spline surface from an N × M grid of points and tessellates it into triangles
 * with vertex normals. Execute runs BSpline over each column of the grid, then over each row of
 * that result, to get an (N + 2) × (M + 2) control net. It hands every 4 × 4 window of the net to
 * CreatePatchs, which samples it through PointOfSurface and appends two SurfacePatch triangles per
 * cell to vpatchs. GetGrid reads vertices back by position, so it depends on N, M, ndivision and
 * the patch order left by the latest Execute.
 */
using System.Collections.Generic;

namespace Legal.Geometry {
    public class SurfacePatch {
        /// <summary>
        /// Indices 0–2 are triangle vertices and 3–5 the normals at those same vertices, in the
        /// same order.
        /// </summary>
        public Point3D[] V = new Point3D[6];//0,1,2  normal=3,4,5
    }
    public class BSplineSurface {
        static double[,] BSplineBasisMatrix = new double[4, 4] {
            { -0.16666666666666666, 0.5,  -0.5, 0.16666666666666666 },
            {  0.5,                -1,     0.5, 0                   },
            { -0.5,                 0,     0.5, 0                   },
            {  0.16666666666666666, 0.66666666666666663, 0.16666666666666666, 0 }
         };
        /// <summary>
        /// Set by Execute and read by GetGrid; inside PointOfSurface the local matrix named M hides
        /// this field.
        /// </summary>
        private int N, M;
        /// <summary>
        /// Cells per window side; each 4 × 4 window yields 2·ndivision² patches.
        /// </summary>
        private int ndivision = 10;
        private List<SurfacePatch> vpatchs = new List<SurfacePatch>();
        /// <summary>
        /// Evaluates U·M·G·Mᵀ·V per coordinate: BM holds the v weights, MBM blends each row of vt
        /// with them, and M with vu blends those results in u, so vt's first index follows u and
        /// its second v. M is the same basis as BSplineBasisMatrix (1/2 + 1/6 = 2/3), rebuilt on
        /// each call.
        /// </summary>
        private Point3D PointOfSurface(Point3D[,] vt, double u, double v) {
            Point3D point = new Point3D();
            double[] vu = new double[4], vv = new double[4];
            double[,] M = new double[4, 4], MT = new double[4, 4];
            double[] BM = new double[4];
            double[] MBM = new double[4];
            double[] p = new double[4];
            double @base = 1.0 / 6.0;
            vv[0] = v * v * v;
            vv[1] = v * v;
            vv[2] = v;
            vv[3] = 1;
            vu[0] = u * u * u;
            vu[1] = u * u;
            vu[2] = u;
            vu[3] = 1;
            M[0, 0] = -@base; M[0, 1] = 1.0 / 2.0; M[0, 2] = -1.0 / 2.0; M[0, 3] = @base;
            M[1, 0] = 1.0 / 2.0; M[1, 1] = -1; M[1, 2] = 1.0 / 2.0; M[1, 3] = 0;
            M[2, 0] = -1.0 / 2.0; M[2, 1] = 0; M[2, 2] = 1.0 / 2.0; M[2, 3] = 0;
            M[3, 0] = @base; M[3, 1] = 1.0 / 2.0 + @base; M[3, 2] = @base; M[3, 3] = 0;
            for (int i = 0; i < 4; i++) {
                for (int j = 0; j < 4; j++) {
                    MT[i, j] = M[j, i];
                }
            }
            // BM[j] = Σ M[i, j]·vv[i], the weights BSpline.CoeffVector gives for v; at v = 0 they
            // are 1/6, 2/3, 1/6, 0.
            for (int j = 0; j < 4; j++) {
                BM[j] = 0.0;
                for (int i = 0; i < 4; i++) {
                    BM[j] += MT[j, i] * vv[i];
                }
            }
            for (int k = 0; k < 3; k++) {
                for (int i = 0; i < 4; i++) {
                    MBM[i] = 0;
                    for (int j = 0; j < 4; j++) {
                        MBM[i] += vt[i, j].V[k] * BM[j];
                    }
                }
                for (int i = 0; i < 4; i++) {
                    p[i] = 0;
                    for (int j = 0; j < 4; j++) {
                        p[i] += M[i, j] * MBM[j];
                    }
                }
                point.V[k] = 0;
                for (int i = 0; i < 4; i++) {
                    point.V[k] += vu[i] * p[i];
                }
            }
            return point;
        }
        /// <summary>
        /// Cells are visited with u outer. Each corner's normal comes from NormalOf3Points on the
        /// corner and two points a step dt further along u and along v; ndivision = 10 gives du =
        /// 0.1 and dt = 0.0001. Each cell appends two patches in a fixed order that GetGrid indexes
        /// into.
        /// </summary>
        private void CreatePatchs(Point3D[,] vt) {
            double dt, du = 1.0 / ndivision;
            dt = du * 1.0e-3;
            for (int i = 0; i < ndivision; i++) {
                for (int j = 0; j < ndivision; j++) {
                    double u0 = i * du, v0 = j * du;

                    Point3D p1 = PointOfSurface(vt, u0, v0),
                            p2 = PointOfSurface(vt, u0 + dt, v0),
                            p3 = PointOfSurface(vt, u0, v0 + dt),
                            N1 = NumericMethod.NormalOf3Points(p1, p2, p3);

                    Point3D p4 = PointOfSurface(vt, u0 + du, v0),
                            p5 = PointOfSurface(vt, u0 + du + dt, v0),
                            p6 = PointOfSurface(vt, u0 + du, v0 + dt),
                            N2 = NumericMethod.NormalOf3Points(p4, p5, p6);

                    Point3D p7 = PointOfSurface(vt, u0, v0 + du),
                            p8 = PointOfSurface(vt, u0 + dt, v0 + du),
                            p9 = PointOfSurface(vt, u0, v0 + dt + du),
                            N3 = NumericMethod.NormalOf3Points(p7, p8, p9);

                    Point3D p10 = PointOfSurface(vt, u0 + du, v0 + du),
                         p11 = PointOfSurface(vt, u0 + dt + du, v0 + du),
                         p12 = PointOfSurface(vt, u0 + du, v0 + dt + du),
                         N4 = NumericMethod.NormalOf3Points(p10, p11, p12);

                    // Triangle one is corners (u0, v0), (u0 + du, v0), (u0, v0 + du); triangle two
                    // is (u0, v0 + du), (u0 + du, v0), (u0 + du, v0 + du).
                    SurfacePatch spc = new SurfacePatch();
                    spc.V[0] = p1; spc.V[1] = p4; spc.V[2] = p7; spc.V[3] = N1; spc.V[4] = N2; spc.V[5] = N3;
                    vpatchs.Add(spc);

                    SurfacePatch spc1 = new SurfacePatch();
                    spc1.V[0] = p7; spc1.V[1] = p4; spc1.V[2] = p10; spc1.V[3] = N3; spc1.V[4] = N2; spc1.V[5] = N4;
                    vpatchs.Add(spc1);
                }
            }
        }
        /// <summary>
        /// points is read as N rows of M, entry (i, j) at index i·M + j, and vpatchs is replaced,
        /// not appended to. Example: N = M = 3 and division = 10 give 2 × 2 windows and 2·2·2·100 =
        /// 800 patches.
        /// </summary>
        public List<SurfacePatch> Execute(List<Point3D> points, int n, int m, int division) {
            N = n;
            M = m;
            ndivision = division;
            // Scratch for both passes; N + M + 2 covers the N entries of the first pass and the M
            // of the second.
            Point3D[] point2D = new Point3D[N + M + 2];
            Point3D[] newpoint1 = new Point3D[(N + 2) * (M + 2)];
            Point3D[] newpoint2 = new Point3D[(N + 2) * (M + 2)];
            vpatchs = new List<SurfacePatch>();
            // First pass: column j (N points down i) becomes N + 2 control points in column j of
            // newpoint1; columns M and M + 1 of that array stay null.
            for (int j = 0; j < M; j++) {
                for (int i = 0; i < N; i++) {
                    point2D[i] = points[i * M + j];
                }
                BSpline cs = new BSpline();
                // Segment 0 is passed because only control points are wanted; the first N + 2 of
                // the N + 3 entries are the ones the curve windows read.
                cs.Execute(new Point3D().ToList(N, point2D), 0);
                List<Point3D> point_list = cs.control_points;
                for (int i = 0; i < N + 2; i++) {
                    newpoint1[i * (M + 2) + j] = point_list[i];
                }
            }
            // Second pass: each of the N + 2 rows, read across its first M columns, becomes M + 2
            // control points, giving the full net in newpoint2.
            for (int i = 0; i < N + 2; i++) {
                for (int j = 0; j < M; j++) {
                    point2D[j] = newpoint1[i * (M + 2) + j];
                }
                BSpline cs = new BSpline();
                cs.Execute(new Point3D().ToList(M, point2D), 0);
                List<Point3D> point_list = cs.control_points;
                for (int j = 0; j < M + 2; j++) {
                    newpoint2[i * (M + 2) + j] = point_list[j];
                }
            }
            // Window (i, j) covers net rows i..i + 3 and columns j..j + 3, giving (N − 1)·(M − 1)
            // windows appended with i outer.
            for (int i = 0; i < N - 1; i++) {
                for (int j = 0; j < M - 1; j++) {
                    Point3D[,] point3D = new Point3D[4, 4];
                    for (int k = 0; k < 4; k++) {
                        for (int s = 0; s < 4; s++) {
                            point3D[k, s] = newpoint2[(i + k) * (M + 2) + j + s];
                        }
                    }
                    CreatePatchs(point3D);
                }
            }
            return vpatchs;
        }

        /// <summary>
        /// Returns vertex (i, j) of a ((N − 1)·ndivision + 1) × ((M − 1)·ndivision + 1) lattice.
        /// The last row or column steps back one cell and takes that cell's far corner. Example N =
        /// M = 3, ndivision = 10: (20, 20) becomes (19, 19), k = 1·2·10·10·2 + 1·200 + 9·20 + 9·2 =
        /// 798, and the result is vpatchs[799].V[2], the surface's far corner.
        /// </summary>
        public Point3D GetGrid(int i, int j) {
            Point3D pointGrid = new Point3D(i, j, 255);
            int nGridx = (N - 1) * ndivision + 1;
            int nGridy = (M - 1) * ndivision + 1;
            int i0 = i;
            if (i == nGridx - 1) { i0--; }
            int j0 = j;
            if (j == nGridy - 1) { j0--; }
            // k follows the append order: 2·ndivision² per window, M − 1 windows per window row,
            // 2·ndivision per cell row, 2 per cell; it names the cell's first triangle.
            int k = i0 / ndivision * (M - 1) * ndivision * ndivision * 2 + j0 / ndivision * ndivision * ndivision * 2
                + i0 % ndivision * ndivision * 2 + j0 % ndivision * 2;
            // Out-of-range k returns Point3D(i, j, 255); requiring k < Count − 1 also keeps the k
            // + 1 read below in range.
            if (k >= vpatchs.Count - 1) return pointGrid;
            pointGrid = vpatchs[k].V[0];
            if (j == nGridy - 1) { pointGrid = vpatchs[k].V[2]; }
            if (i == nGridx - 1) { pointGrid = vpatchs[k].V[1]; if (j == nGridy - 1) { pointGrid = vpatchs[k + 1].V[2]; } }
            return pointGrid;
        }
    }
}
