/*
 * Fits a cubic B-spline through a list of 3D points and samples it. Execute first calls
 * BuildControlConvex, which solves one tridiagonal system per coordinate with NumericMethod.Chase
 * and stores point count + 3 control points in control_points. It then slides a four-point window
 * along them and evaluates each window through BSplinePoint, which feeds CoeffVector's basis
 * weights into WeightedPoint. Each Execute call replaces control_points and refills
 * special_points, so both describe only the latest call.
 */
using System.Collections.Generic;

namespace Legal.Geometry {
    public class BSpline {
        /// <summary>
        /// Uniform cubic basis with row 0 multiplying u³ and row 3 multiplying 1. At u = 0 the
        /// weights are 1/6, 2/3, 1/6, 0 and at u = 1 they are 0, 1/6, 2/3, 1/6, so window i ending
        /// and window i + 1 starting give the same point.
        /// </summary>
        static double[,] BSplineBasisMatrix = new double[4, 4] {
            { -0.16666666666666666, 0.5,  -0.5, 0.16666666666666666 },
            {  0.5,                -1,     0.5, 0                   },
            { -0.5,                 0,     0.5, 0                   },
            {  0.16666666666666666, 0.66666666666666663, 0.16666666666666666, 0 }
         };
        /// <summary>
        /// Filled by Execute with point count + 3 entries; BSplineSurface reads the first count + 2
        /// as one row or column of its control net.
        /// </summary>
        public List<Point3D> control_points = new List<Point3D>();
        /// <summary>
        /// Gets the first sample and the last sample before u = 1 of each segment from the latest
        /// Execute call.
        /// </summary>
        public List<Point3D> special_points = new List<Point3D>();
        /// <summary>
        /// With n = point_number − 1 there are n + 3 unknowns (indices 0..n + 2), solved once for
        /// each of x, y and z with the same matrix and a right-hand side from that coordinate. The
        /// list has n + 4 slots and the last is not written here. Example: 3 points give n = 2, a
        /// 5-unknown system and a 6-entry list. An empty points list throws when points[0] is read.
        /// </summary>
        private List<Point3D> BuildControlConvex(int point_number, List<Point3D> points) {
            int n = point_number - 1;
            double[] a = new double[n + 4], b = new double[n + 4], c = new double[n + 4], d = new double[n + 4];
            List<Point3D> point = new List<Point3D>();
            for (int i = 0; i < n + 4; i++) {
                point.Add(new Point3D());
            }
            for (int j = 0; j < 3; j++) {

                // Row 0 is the end condition 9·C0 − 3·C1 = 6·P0; Chase never reads a[0].
                a[0] = 0;
                b[0] = 9;
                c[0] = -3;
                // Row 1 ties the first data point to C0, C1, C2 with end weights 0.25, 7/12, 1/6
                // instead of the interior 1/6, 2/3, 1/6.
                a[1] = 0.25;
                b[1] = 7.0 / 12;
                c[1] = 1.0 / 6.0;
                // Row i states that the start of the segment from data point i − 1, 1/6·C(i−1) +
                // 2/3·C(i) + 1/6·C(i+1), equals that data point, filled into d below.
                for (int i = 2; i <= n; i++) {
                    a[i] = 1.0 / 6.0;
                    b[i] = 2.0 / 3.0;
                    c[i] = 1.0 / 6.0;
                }
                // Row n + 1 mirrors row 1 for the last data point and matches the last window
                // evaluated at u = 1.
                a[n + 1] = 1.0 / 6.0;
                b[n + 1] = 7.0 / 12;
                c[n + 1] = 0.25;

                a[n + 2] = -3;
                b[n + 2] = 9;
                c[n + 2] = 0;
                d[0] = 6 * points[0].V[j];
                d[1] = points[0].V[j];
                for (int i = 2; i <= n; i++) {
                    d[i] = points[i - 1].V[j];
                }
                d[n + 1] = points[n].V[j];
                d[n + 2] = 6 * points[n].V[j];
                // Chase takes the last row index, so n + 2 means n + 3 rows; its result is longer
                // than needed and only indices 0..n + 2 are copied.
                double[] P = NumericMethod.Chase(n + 2, a, b, c, d); //追赶法求解
                for (int i = 0; i <= n + 2; i++) {
                    point[i].V[j] = P[i];
                }
            }
            // The solved outer values are discarded: C0 and C(n+2) become the first and last data
            // points in all three coordinates.
            point[0].V[0] = points[0].V[0];
            point[0].V[1] = points[0].V[1];
            point[0].V[2] = points[0].V[2];
            point[n + 2].V[0] = points[n].V[0];
            point[n + 2].V[1] = points[n].V[1];
            point[n + 2].V[2] = points[n].V[2];
            return point;
        }
        /// <summary>
        /// 求得四个控制点位置的加权和（即样条曲线上任一点位置坐标）
        /// </summary>
        Point3D WeightedPoint(Vector coeffvector, List<Point3D> control_mesh) {
            Point3D ret = new Point3D();
            for (int i = 0; i < 3; i++) {
                // Only the first four entries of control_mesh are read, each coordinate blended
                // separately.
                ret.V[i] = coeffvector.V[0] * control_mesh[0].V[i] + coeffvector.V[1] * control_mesh[1].V[i] +
                    coeffvector.V[2] * control_mesh[2].V[i] + coeffvector.V[3] * control_mesh[3].V[i];
            }
            return ret;
        }
        /// <summary>
        ///  计算系数向量
        /// </summary>
        Vector CoeffVector(double u) {
            // Row vector (u³, u², u, 1) times the basis; e.g. u = 0.5 gives 1/48, 23/48, 23/48,
            // 1/48, which sum to 1.
            Vector v = new Vector(u * u * u, u * u, u, 1);
            return NumericMethod.MatrixMulti(4, v, BSplineBasisMatrix);
        }
        /// <summary>
        /// 用B样条计算曲线上的点
        /// </summary>
        Point3D BSplinePoint(double u, List<Point3D> control_mesh) {
            Vector v = CoeffVector(u);//计算系数向量
            return this.WeightedPoint(v, control_mesh);//求得四个控制点位置的加权和（即样条曲线上任一点位置坐标（x, y, z））
        }
        /// <summary>
        /// 计算三次非均匀B样条
        /// </summary>
        public List<Point3D> Execute(List<Point3D> coors, int segment) {
            // segment is samples per segment: 4 points with segment = 10 give 3 segments and 10 +
            // 10 + 11 = 31 points, since only the last also samples u = 1. With segment = 0, as
            // BSplineSurface passes, step is positive infinity and only the last segment yields
            // one point at u = 0, but control_points is still filled.
            int no_of_vertex = coors.Count;
            List<Point3D> vertex_list = new List<Point3D>();
            vertex_list.AddRange(coors);

            control_points.Clear();
            control_points = BuildControlConvex(no_of_vertex, vertex_list);//求得辅助性控制点（n+3个）
            #region 构造n-3条三次非均匀B样条曲线段（注意四个控制点的顺序）
            double step = 1.0 / segment;//根据插值权数nsegment，计算出用于计算B样条曲线上的坐标点的u 步长
            List<Point3D> bs_points = new List<Point3D>();
            special_points.Clear();
            // Segment i reads control points i..i + 3, so the last segment reaches index count + 1
            // and the final list entry is not read.
            for (int i = 0; i < no_of_vertex - 1; i++) {//样条曲线段数
                                                        //由（x,y,z）坐标点信息构造出控制点网格（相邻的4个控制点）
                List<Point3D> ctrl_point = new List<Point3D>();
                for (int j = 0; j < 4; j++) {
                    ctrl_point.Add(control_points[i + j]);
                }
                double u = 0;
                for (int j = 0; j < (i == no_of_vertex - 2 ? segment + 1 : segment); j++) {//数据点个数
                    bs_points.Add(BSplinePoint(u, ctrl_point));//根据u得到相应4控制点网格，调用BSplinePoint()函数获得一个坐标（x,y,z）
                    // With segment = 1 both tests hold at j = 0 and the point is added once.
                    if (j == 0 || j == segment - 1)
                        special_points.Add(BSplinePoint(u, ctrl_point));
                    u += step;
                }//end for
            }
            #endregion
            return bs_points;
        }
    }
}
