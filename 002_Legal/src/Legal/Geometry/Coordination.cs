/*
 * Holds global view and lighting state in static fields shared by every caller. World2Sceen maps a
 * world point to the screen by one of three projections chosen by Mode, using Matrix built from
 * the eye, lookAt and lookUp, then applies Scale. LightModel adds each light in Lights to a
 * material's base colour with ambient, diffuse and specular terms and clamps the result.
 */
using System.Collections.Generic;

namespace Legal.Geometry {
    public static class Coordination {
        // 展示方式
        public static ShowType Show = ShowType.Shade;
        // 投影模式
        public static ProjectMode Mode = ProjectMode.Project;
        /// <summary>
        /// Matrix is built from the starting Eye and again in the Eye setter; changing lookAt or
        /// lookUp alone leaves Matrix unchanged.
        /// </summary>
        private static Point3D eyeAt = new Point3D(400, 400, 400);
        /// <summary>
        /// Setting Eye rebuilds Matrix from the current lookAt and lookUp, so set those first when
        /// changing several.
        /// </summary>
        public static Point3D Eye {
            get { return eyeAt; }
            set {
                eyeAt = value;
                Matrix = Algebra.MatrixLookAtLH(eyeAt, lookAt, lookUp);
            }
        }
        /// <summary>
        /// lookAt and lookUp must stay declared above Matrix: C# runs static initializers in
        /// textual order, and Matrix's initializer reads them.
        /// </summary>
        public static Point3D lookAt = new Point3D(0, 0, 0);
        public static Vector lookUp = new Vector(0, 0, 1);
        /// <summary>
        /// 缩放比
        /// </summary>
        public static double Scale = 5;
        /// <summary>
        /// 变换矩阵
        /// </summary>
        private static double[,] Matrix = Algebra.MatrixLookAtLH(eyeAt, lookAt, lookUp);
        /// <summary>
        /// 将世界坐标系的点置换为屏幕坐标系的点
        /// </summary>
        public static Point3D World2Sceen(Point3D p) {
            // Every branch scales X and Y by Scale and negates Y; with Scale 5 the last branch
            // maps (2, 3, 7) to (10, −15, 0).
            if (Mode == ProjectMode.Perspective) {
                double[] v = Algebra.Transform3D(Matrix, eyeAt.V, p.V);
                return new Point3D(v[0] * Scale, -v[1] * Scale, v[2]);
            }
            else if (Mode == ProjectMode.Project) {
                Point3D point = Algebra.Project(Matrix, p);
                return new Point3D(point.X * Scale, -point.Y * Scale, point.Z);
            }
            else {
                return new Point3D(p.X * Scale, -p.Y * Scale, 0);
            }
        }

        private static int[] ColorArray(System.Drawing.Color c) {
            return new int[] { c.R, c.G, c.B, c.A };
        }
        /// <summary>
        /// Starts from OriginalColor·Ke, then adds for each SunShine or Candle light ambient Ka,
        /// diffuse Kd·max(n * l, 0) and specular Ks·max(v * h, 0)^Shininess, times the light's
        /// Bright channel. Candle terms are also scaled by k⁻² with k = light.Location | point, so
        /// k = 2 gives a quarter. Example: SunShine red 200, Ka = 0.1, Kd = 0.5, n * l = 0.8 adds
        /// 20 + 80.
        /// </summary>
        public static double[] LightModel(Material mat, Point3D point, Point3D normal) {
            double[] color = new double[] { mat.OriginalColor.R * mat.Ke, mat.OriginalColor.G * mat.Ke, mat.OriginalColor.B * mat.Ke };
            Point3D v = ~(eyeAt - point);
            Point3D n = ~normal;
            foreach (Light light in Lights) {
                Point3D l = ~(light.Location - point), h;
                double c = n * l;
                // h is built as 2c·n − l with c = n * l, the reflection form the specular term
                // tests against the view direction v.
                h = new Point3D() - l + new Point3D(2 * c * n.X, 2 * c * n.Y, 2 * c * n.Z);
                for (int i = 0; i < 3; i++) {
                    if (light.Type == LightType.SunShine) {
                        // ColorArray returns R, G, B, A, so index i matches color[i] and A is
                        // never read.
                        color[i] += mat.Ka * ColorArray(light.Bright)[i];
                    }
                    if (light.Type == LightType.Candle) {
                        double k = light.Location | point;
                        color[i] += mat.Ka * ColorArray(light.Bright)[i] * System.Math.Pow(k, -2);
                    }
                    if (light.Type == LightType.SunShine) {
                        color[i] += mat.Kd * ColorArray(light.Bright)[i] * System.Math.Max(n * l, 0);
                    }
                    if (light.Type == LightType.Candle) {
                        double k = light.Location | point;
                        color[i] += mat.Kd * ColorArray(light.Bright)[i] * System.Math.Pow(k, -2) * System.Math.Max(n * l, 0);
                    }
                    if (light.Type == LightType.SunShine) {
                        color[i] += mat.Ks * ColorArray(light.Bright)[i] * System.Math.Pow(System.Math.Max(v * h, 0), Shininess);
                    }
                    if (light.Type == LightType.Candle) {
                        double k = light.Location | point;
                        color[i] += mat.Ks * ColorArray(light.Bright)[i] * System.Math.Pow(k, -2) * System.Math.Pow(System.Math.Max(v * h, 0), Shininess);
                    }
                }
            }
            //为了防止漂白，需要对着色校正
            for (int i = 0; i < 3; i++) {
                // Each channel is clamped to 0..255; a red sum of 310 comes back as 255.
                if (color[i] < 0) color[i] = 0;
                if (color[i] > 0xff) color[i] = 0xff;
            }
            return color;
        }
        //材质光照
        private static double Shininess = 32; //光亮指数

        public static List<Light> Lights = new List<Light>();
    }
}
