/*
 * Provides the solvers and vector helpers the geometry classes use. Chase solves a tridiagonal
 * system with subdiagonal a, diagonal b and superdiagonal c. ChaseOpen and ChaseLoop first fold
 * extra corner entries into plain tridiagonal form, rewriting a, b, c and d in place, then call
 * Chase. Gaus solves a dense system by full-pivot elimination, MatrixMulti multiplies a row vector
 * by a matrix, and NormalOf3Points returns the ~ of a cross product.
 */
namespace Legal.Geometry {
    public static class NumericMethod {
        /// <summary>
        /// 开三对角方程组求解
        /// </summary>
        public static double[] ChaseOpen(int n, double[] a, double[] b, double[] c, double[] d) {
            // Row 0 arrives with x0, x1, x2 in a[0], b[0], c[0]; subtracting t = c[0] / c[1] times
            // row 1 removes x2 and shifts the rest into b[0], c[0]. Row n, holding x(n−2), x(n−1),
            // x(n) in a[n], b[n], c[n], is reduced with row n − 1 and t1 = a[n] / a[n − 1].
            double t = c[0] / c[1], t1 = a[n] / a[n - 1];
            c[0] = b[0] - b[1] * t;
            b[0] = a[0] - a[1] * t;
            a[0] = 0;
            d[0] = d[0] - d[1] * t;
            a[n] = b[n] - b[n - 1] * t1;
            b[n] = c[n] - c[n - 1] * t1;
            c[n] = 0;
            d[n] = d[n] - d[n - 1] * t1;
            return Chase(n, a, b, c, d);
        }
        /// <summary>
        /// 闭三对角方程组求解(追赶法)
        /// </summary>
        public static double[] ChaseLoop(int n, double[] a, double[] b, double[] c, double[] d) {
            // Cyclic system: a[0] is row 0's entry in column n and c[n] is row n's entry in column
            // 0. a1 and c1 copy rows 0 and n in full; the first loop uses rows n − 1 down to 1 to
            // push row 0's wrap entry left until only columns 0 and 1 remain, the second uses rows
            // 1 to n − 1 to push row n's entry right until only columns n − 1 and n remain,
            // updating d[0] or d[n] each step.
            double t;
            double[] a1 = new double[n + 1], c1 = new double[n + 1];
            for (int i = 0; i <= n; i++) {
                a1[i] = 0;
                c1[i] = 0;
            }
            a1[0] = b[0];
            a1[1] = c[0];
            a1[n] = a[0];
            c1[0] = c[n];
            c1[n - 1] = a[n];
            c1[n] = b[n];
            for (int i = n - 1; i > 0; i--) {
                t = a1[i + 1] / c[i];
                a1[i - 1] = a1[i - 1] - a[i] * t;
                a1[i] = a1[i] - b[i] * t;
                a1[i + 1] = 0;
                d[0] = d[0] - d[i] * t;
            }
            for (int i = 1; i <= n - 1; i++) {
                t = c1[i - 1] / a[i];
                c1[i - 1] = 0;
                c1[i] = c1[i] - b[i] * t;
                c1[i + 1] = c1[i + 1] - c[i] * t;
                d[n] = d[n] - d[i] * t;
            }
            // The reduced end rows go back as ordinary tridiagonal rows, with a[0] and c[n] zeroed
            // so no wrap entries remain.
            a[0] = 0;
            b[0] = a1[0];
            c[0] = a1[1];
            a[n] = c1[n - 1];
            b[n] = c1[n];
            c[n] = 0;
            return Chase(n, a, b, c, d);
        }
        /// <summary>
        /// 求解三对角方程组(追赶法)
        /// </summary>
        public static double[] Chase(int n, double[] a, double[] b, double[] c, double[] d) {

            // n is the last row index, so a, b, c and d need n + 1 entries. Forward elimination
            // gives x(i) = v(i)·x(i+1) + y(i) with reduced pivot u(i); back substitution starts
            // from x[n] = y[n]. a[0] is not read and there is no pivoting, so a zero pivot yields
            // infinity or NaN, not an exception. Only indices 0..n of the n + 4 result slots hold
            // the solution.
            double[] x = new double[n + 4], u = new double[n + 2], v = new double[n + 2], y = new double[n + 2];
            u[0] = b[0];
            v[0] = -c[0] / u[0];
            y[0] = d[0] / b[0];
            for (int i = 1; i <= n; i++) {
                u[i] = b[i] + a[i] * v[i - 1];
                v[i] = -c[i] / u[i];
                y[i] = (d[i] - a[i] * y[i - 1]) / u[i];
                x[i] = v[i] * x[i + 1] + y[i];
            }
            x[n] = y[n];
            for (int i = n; i > 0; i--) {
                x[i - 1] = v[i - 1] * x[i] + y[i - 1];
            }
            return x;
        }
        /// <summary>
        /// 主元高斯消去法
        /// </summary>
        public static int Gaus(double[] a, ref double[] b, int n) {
            // a is n × n stored by rows (entry (k, l) at k·n + l) and is overwritten; b ends
            // holding the solution. Returns 1, or 0 when a pivot's magnitude is below
            // COMMON.EPSILON. Each step finds the largest entry of the remaining submatrix, moves
            // it to (j, j) by a column swap over all rows and a row swap that also swaps b, scales
            // row j right of the diagonal by it and eliminates below.
            int i, j, k, r = 0, kr, l;
            double d, p;
            int[] swappedColumn = new int[n];
            int flag = 1;
            for (j = 0; j <= n - 2; j++) {
                d = 0;
                for (k = j; k <= n - 1; k++) {
                    for (l = j; l <= n - 1; l++) {
                        p = System.Math.Abs(a[k * n + l]);
                        if (p > d) {
                            d = p;
                            // swappedColumn records which column was swapped into j, so the unknowns can
                            // be put back in order after back substitution.
                            swappedColumn[j] = l;
                            r = k;
                        }
                    }
                }
                if (System.Math.Abs(d) < COMMON.EPSILON) {
                    flag = 0;
                }
                else {
                    if (!(swappedColumn[j] == j)) {
                        for (k = 0; k <= n - 1; k++) {
                            i = k * n + j;
                            kr = k * n + swappedColumn[j];
                            p = a[i];
                            a[i] = a[kr];
                            a[kr] = p;
                        }
                    }
                    if (!(r == j)) {
                        // The row swap starts at column j because columns left of j are not read
                        // again.
                        for (k = j; k <= n - 1; k++) {
                            i = j * n + k;
                            kr = r * n + k;
                            p = a[i];
                            a[i] = a[kr];
                            a[kr] = p;
                        }
                        p = b[j];
                        b[j] = b[r];
                        b[r] = p;
                    }
                }
                if (flag == 0) {
                    return 0;
                }
                // a[j, j] and entries below it are left as they are; later steps treat the
                // diagonal as 1 and those entries as eliminated.
                d = a[j * n + j];
                for (k = j + 1; k <= n - 1; k++) {
                    i = j * n + k;
                    a[i] = a[i] / d;
                }
                b[j] = b[j] / d;
                for (k = j + 1; k <= n - 1; k++) {
                    for (l = j + 1; l <= n - 1; l++) {
                        i = k * n + l;
                        a[i] = a[i] - a[k * n + j] * a[j * n + l];
                    }
                    b[k] = b[k] - a[k * n + j] * b[j];
                }
            }
            // Example: [[1, 2], [2, 4]] moves 4 to the pivot, giving [[4, 2], [2, 1]], scales a[0,
            // 1] to 0.5 and leaves a[1, 1] = 1 − 2·0.5 = 0, so this test returns 0.
            d = a[(n - 1) * n + n - 1];
            if (System.Math.Abs(d) < COMMON.EPSILON) {
                return 0;
            }
            else {
                b[n - 1] = b[n - 1] / d;
                for (k = n - 2; k >= 0; k--) {
                    p = 0;
                    for (l = k + 1; l <= n - 1; l++) {
                        p = p + a[k * n + l] * b[l];
                    }
                    b[k] = b[k] - p;
                }
                swappedColumn[n - 1] = n - 1;
                // Column swaps are undone in reverse order to restore the unknowns' positions;
                // swappedColumn[n − 1] is set because no step chose it.
                for (k = n - 1; k >= 0; k--) {
                    if (!(swappedColumn[k] == k)) {
                        p = b[k];
                        b[k] = b[swappedColumn[k]];
                        b[swappedColumn[k]] = p;
                    }
                }
                return 1;
            }
        }
        /// <summary>
        /// 矩阵相乘
        /// </summary>
        public static Vector MatrixMulti(int n, Vector left, double[,] right) {
            // vn[i] = Σ left[j]·right[j, i] over the first n entries.
            Vector vn = new Vector();
            for (int i = 0; i < n; i++) {
                vn.V[i] = 0;
                for (int j = 0; j < n; j++) {
                    vn.V[i] += left.V[j] * right[j, i];
                }
            }
            return vn;
        }
        /// <summary>
        /// Cross product (p2 − p1) × (p3 − p1) passed through ~; swapping p2 and p3 flips the sign,
        /// and CreatePatchs passes the u-offset point as p2 and the v-offset point as p3.
        /// </summary>
        public static Point3D NormalOf3Points(Point3D p1, Point3D p2, Point3D p3) {
            Point3D result = new Point3D(
              (p2.V[1] - p1.V[1]) * (p3.V[2] - p1.V[2]) - (p2.V[2] - p1.V[2]) * (p3.V[1] - p1.V[1]),
              (p2.V[2] - p1.V[2]) * (p3.V[0] - p1.V[0]) - (p2.V[0] - p1.V[0]) * (p3.V[2] - p1.V[2]),
              (p2.V[0] - p1.V[0]) * (p3.V[1] - p1.V[1]) - (p2.V[1] - p1.V[1]) * (p3.V[0] - p1.V[0]));
            return ~result;
        }
    }
}
