using System;
using System.Drawing;

namespace Legal.Geometry
{
    public enum ShowType { Shade }
    public enum ProjectMode { Project, Perspective }
    public enum LightType { SunShine, Candle }
    /// <summary>
    /// Light properties
    /// </summary>
    public class Light
    {
        /// <summary>
        /// Only the listed types are named; Angle's use is not shown here.
        /// </summary>
        public LightType Type = LightType.SunShine; // light type,Omnidirection,spot light,sunshine
        public Point3D Location = new Point3D();
        public Color Bright = Color.White; // Light color
        public Point3D ShineAt = new Point3D(); // the center of the light
        public Double Angle = 0d;
        public Light() { }
       
    }
    /// <summary>
    /// Material of object
    /// </summary>
    public class Material
    {
        public Color OriginalColor = Color.White;
        /// <summary>
        /// Ke, Ka, Kd and Ks are coefficients set by default to 0.5, 0.2, 0.4 and 0.4.
        /// </summary>
        public double Ke = 0.5;
        public double Ka = 0.2;
        public double Kd = 0.4;
        public double Ks = 0.4;
        public Material() { }
    }
}
