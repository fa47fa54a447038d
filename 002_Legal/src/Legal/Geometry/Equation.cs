/*
 * Provides double-precision 3D math for the geometry code: vector and point products, view and
 * projection matrices held as 4x4 double arrays, quaternion rotation, 2D segment intersection,
 * circles through three points and a triangular control-net elevation. Project and Transform3D
 * multiply a row vector by the matrix, summing src[j] * m[j, i], so translation sits in the bottom
 * row. Point3D and Vector store coordinates in a V array behind their X/Y/Z(/W) properties, which
 * lets Project loop over indices. The COMMON tolerances are shared by normalization, the
 * intersection and circle tests and Distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Legal.Geometry
{
    public static class Algebra
    {
        /// <summary>
        /// Cross Product
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Vector VectorCrossProduct(Vector a, Vector b)
        {
            // Computes a x b by components, with W set to 0 because the result is a direction.
            // Example: (1,0,0) x (0,1,0) gives (0,0,1).
            Vector c = new Vector();

            c.X = a.Y * b.Z - a.Z * b.Y;
            c.Y = a.Z * b.X - a.X * b.Z;
            c.Z = a.X * b.Y - a.Y * b.X;
            c.W = 0;

            return c;
        }
        /// <summary>
        /// Dot Product
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static double VectorDotProduct(Vector a,Vector b)
        {
            // W is ignored, so a point stored with W=1 dots like a plain 3D vector.
            return a.X*b.X+a.Y*b.Y+a.Z*b.Z;
        }
        /// <summary>
        /// This overload lets MatrixLookAtLH dot the eye position against each axis without
        /// converting it to a Vector.
        /// </summary>
        public static double VectorDotProduct(Point3D a, Vector b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
        /// <summary>
        /// Normalize a vector
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Vector VectorNormalize(Vector a)
        {
            // distance holds the squared length at this point. Vectors shorter than that tolerance
            // are returned as the same instance, which avoids dividing by zero.
            double distance = VectorDotProduct(a,a);

            if (distance<COMMON.EPSILON) return a;

            distance = Math.Sqrt(distance);
            
            Vector s = new Vector();

            // Example: (3,4,0) has squared length 25 and length 5, so it becomes (0.6,0.8,0). W
            // stays 0 whatever the input W was.
            s.X = a.X/distance;
            s.Y = a.Y/distance;
            s.Z = a.Z/distance;


            return s;
        }
        /// <summary>
        /// Create a LookAt matrix
        /// </summary>
        /// <param name="Eye"></param>
        /// <param name="LookAt"></param>
        /// <param name="Up"></param>
        /// <returns></returns>
        public static double[,] MatrixLookAtLH(Point3D Eye,Point3D LookAt,Vector Up)
        {
            Vector XAxis = new Vector();
            Vector YAxis = new Vector();
            Vector ZAxis = new Vector();

            // ZAxis is the viewing direction from Eye toward LookAt.
            ZAxis.X = LookAt.X - Eye.X;
            ZAxis.Y = LookAt.Y - Eye.Y;
            ZAxis.Z = LookAt.Z - Eye.Z;
            ZAxis.W = 0;
            // Both cross products run before normalizing, so YAxis is perpendicular to Z and X
            // even when Up is not perpendicular to the view. If Up is parallel to the view, XAxis
            // is zero and VectorNormalize returns it unchanged.
            XAxis = VectorCrossProduct(Up, ZAxis);

            YAxis = VectorCrossProduct(ZAxis, XAxis);

            XAxis = VectorNormalize(XAxis);
            YAxis = VectorNormalize(YAxis);
            ZAxis = VectorNormalize(ZAxis);

            // The translation terms are minus the eye dotted with each axis, so Eye itself maps to
            // the origin.
            double M41 = -VectorDotProduct(Eye, XAxis);
            double M42 = -VectorDotProduct(Eye, YAxis);
            double M43 = -VectorDotProduct(Eye, ZAxis);

            double[,] matrix = new double[4, 4];

            // Each axis fills a column and the translation fills row 3, matching the row-vector
            // products in Project.
            matrix[0, 0] = XAxis.X;
            matrix[1, 0] = XAxis.Y;
            matrix[2, 0] = XAxis.Z;
            matrix[3, 0] = M41;

            matrix[0, 1] = YAxis.X;
            matrix[1, 1] = YAxis.Y;
            matrix[2, 1] = YAxis.Z;
            matrix[3, 1] = M42;

            matrix[0, 2] = ZAxis.X;
            matrix[1, 2] = ZAxis.Y;
            matrix[2, 2] = ZAxis.Z;
            matrix[3, 2] = M43;

            matrix[0, 3] = 0;
            matrix[1, 3] = 0;
            matrix[2, 3] = 0;
            matrix[3, 3] = 1;

            return matrix;
        }
    /// <summary>
    /// project matrix
    /// </summary>
    /// <param name="m"></param>
    /// <param name="p"></param>
    /// <returns></returns>
        public static Point3D Project(double[,] m,Point3D p)
        {
            // W of src is 1, so the matrix's translation row is applied.
            Vector src = new Vector(p.X,p.Y,p.Z,1);
            // des starts with W=0, and every component is overwritten by the sum below.
            Vector des = new Vector(0,0,0);

            for (int i = 0; i < 4; i++) {
					des.V[i] = 0;
					for (int j = 0; j < 4; j++) {
						// des[i] is the sum over j of src[j] * m[j, i], a row vector times the
						// matrix.
						des.V[i] += m[j, i] * src.V[j];
					}
				}

            // The computed W is dropped without a divide, so any perspective term a matrix puts in
            // W has no effect here.
            return new Point3D(des.X, des.Y, des.Z);
        }
        //
        // Projection Matrix
        //
        public static double[,] ProjectMatrix(double phi, double theta)
        {
            // The angles arrive in degrees and are converted to radians here. PerspectiveMatrix,
            // by contrast, takes radians.
            phi = phi * Math.PI / 180;
            theta = theta * Math.PI / 180;
            double[,] ma_x = new double[,] {
		                  {Math.Cos(phi), -Math.Sin(phi)*Math.Sin(theta), 0, 0},
			              {0, Math.Cos(theta), 0, 0},
			              {-Math.Sin(phi), -Math.Cos(phi)*Math.Sin(theta), 0, 0},
			              {0, 0 ,0, 1}
                        };
            double[,] ma_y = new double[,] {
                          {Math.Cos(phi), 0, -Math.Sin(phi)*Math.Sin(theta), 0},
			              {-Math.Sin(phi), 0, -Math.Cos(phi)*Math.Sin(theta), 0},
			              {0, 0, Math.Cos(theta), 0},
			              {0,	0,	0, 1}
                        };
            return ma_y;
        }
        //
        // perspective matrix
        //
        public static double[,] PerspectiveMatrix(double phi, double theta, double p, double q, double r)
        {
            // p, q and r sit in the bottom row. Under the row-vector products of Project and
            // Transform3D, that row is added to x, y and z as an offset.
            return new double[,] { 
			{Math.Cos(phi),0,-Math.Sin(phi)*Math.Sin(theta),0},
            {-Math.Sin(phi),0,-Math.Cos(phi)*Math.Sin(theta),0},
            {0,0,Math.Cos(theta),0 },
            {p,q,r,1}
		};
        }
        
        public static double[,] EyePerspectiveTransform(double[] eye)
        {
            // zCenter is the eye's distance from the origin. beta is its angle from +Z and phi its
            // azimuth in the XY plane.
            double zCenter = Math.Sqrt(eye[0] * eye[0] + eye[1] * eye[1] + eye[2] * eye[2]);
            
            double beta = Math.Acos(eye[2] / zCenter);
            // Acos returns values in 0..pi, so eyes that differ only in the sign of y get the same
            // phi. An eye on the Z axis gives 0/0 and phi is NaN.
            double phi = Math.Acos(eye[0] / Math.Sqrt(eye[0] * eye[0] + eye[1] * eye[1]));
            
            // The bottom row adds zCenter to the output z, which shifts depth by the eye's
            // distance after the rotation.
            return new double[,] { 
                                      {
			                                -Math.Sin(phi),
			                                -Math.Cos(phi)*Math.Cos(beta),
			                                -Math.Cos(phi)*Math.Sin(beta),
			                                 0
                        },
                        {
                                     Math.Cos(phi),
            		                 -Math.Sin(phi)*Math.Cos(beta),
			                         -Math.Sin(phi)*Math.Sin(beta),
			                         0
                        },
                        {
                                         0,
                        		         Math.Sin(beta),
			                             -Math.Cos(beta),
			                             0
                        },
                        {
                                         0,
			                             0,
			                             zCenter,
			                             1
                        }
           };
        }
        //
        // return point at new eye 3D coordinates
        //
        public static double[] Transform3D(
			double[,] matrix,
			double[] eye,
			double[] p)
        {
		// Only eye[2] is read from eye, as the scale for x and y.
		double[] screen=new double[3];
		double[] src=new double[4];
		double[] des=new double[4];

		src[0]=p[0];
		src[1]=p[1];
		src[2]=p[2];
		src[3]=1;

		//P'(x,y,z,1)=P(x,y,z,1)*Mp(perspective)
		for(int i=0;i<4;i++)
		{
			des[i]=0;
			for(int j=0;j<4;j++)
				des[i]+=src[j]*matrix[j,i];
		}

		//normalize P'(x,y,z,1)
		double sw=1/des[3];
		// Dividing by des[3] turns the homogeneous result into Cartesian coordinates. A zero W
		// gives infinities, not an exception.
		screen[0]=des[0]*sw;
		screen[1]=des[1]*sw;
		screen[2]=des[2]*sw;

		//move to real position
		double dt=1/screen[2];
		// x and y are scaled by eye[2]/z, which is the perspective divide. Example: eye[2]=10 and
		// a point at z=5 with x=2 lands at x=4. z is then cleared because the result is a screen
		// point.
		screen[0]*=eye[2]*dt;
		screen[1]*=eye[2]*dt;
		screen[2]= 0;

		return screen;
	}
        public static double[,] Perspective(double left,double right,double bottom,double top,double near,double far)
        {
            // Builds a frustum from clip-plane bounds, laid out for column vectors: G=-1 in the
            // bottom row copies -z into W. Example: near=1 and far=3 give E=-2 and F=-3. Equal
            // left and right, or equal near and far, divide by zero.
            double A =2*near/(right-left);
            double B = 2 * near / (top - bottom);
            double C = (right + left) / (right - left);
            double D = (top + bottom) / (top - bottom);
            double E = -(far + near) / (far - near);
            double F = -(2 * far * near) / (far - near);
            double G = -1;
            return new double[,]{
                    {A,	0,	C,	0},
			    {0,	B,	D,	0},
			    {0,	0,	E,	F},
			    {0,	0,	G,	0}
            };
        }
        public static double[,] PerspectiveAtEye(Point3D eye)
        {
            // The length in the XY plane; an eye on the Z axis divides by zero.
            double xyLength = Math.Sqrt(eye.X*eye.X+eye.Y*eye.Y);
            // Builds the same matrix as EyePerspectiveTransform for eyes with Y >= 0, using
            // coordinate ratios instead of trig: cos phi = X/xyLength, sin phi = Y/xyLength and
            // sin beta = xyLength/xyzLength. Because no Acos is involved, the sign of Y is kept.
            double xyzLength = Math.Sqrt(eye.X * eye.X + eye.Y * eye.Y + eye.Z * eye.Z);

            return new double[,]{
                    {-eye.Y/xyLength,-eye.X*eye.Z/(xyLength*xyzLength),-eye.X/xyzLength,0},
			    {eye.X/xyLength,-eye.Y*eye.Z/(xyLength*xyzLength),- eye.Y/xyzLength,0},
			    {0,xyLength/xyzLength ,-eye.Z/xyzLength,0},
			    {0,0,xyzLength,1}
            };
        }
        public static double[,] Rotate3DMatrix(double ax,double ay,double az,double radAngle)
        {
            // q is the quaternion (cos(a/2), sin(a/2)*axis). (ax, ay, az) must already be unit
            // length, or the matrix is not a pure rotation.
            double halfAngle = (radAngle/2);
            double dc = Math.Cos(halfAngle);
            double ds = Math.Sin(halfAngle);
            double[] q = new double[4];

            //
            // Step 1: Calculate the Q
            //
            q[0] = dc;
            q[1] = ds*ax;
            q[2] = ds*ay;
            q[3] = ds*az;

            //
            // Step 2: Convert to the equivalent rotation matrix
            //
            double[,] matrix = new double[4, 4];

            // Example: axis (0,0,1) and angle pi/2 give q=(sqrt(1/2),0,0,sqrt(1/2)), matrix[0,0]=0
            // and matrix[0,1]=1. Under the row-vector product, (1,0,0) then maps to (0,1,0).
            matrix[0, 0] = 1 - 2 * (q[2] * q[2] + q[3] * q[3]);
            matrix[0, 1] = 2 * (q[1] * q[2] + q[3] * q[0]);
            matrix[0, 2] = 2 * (q[3] * q[1] - q[2] * q[0]);
            matrix[0, 3] = 0;

            matrix[1, 0] = 2 * (q[1] * q[2] - q[3] * q[0]);
            matrix[1, 1] = 1 - 2 * (q[3] * q[3] + q[1] * q[1]);
            matrix[1, 2] = 2 * (q[2] * q[3] + q[1] * q[0]);
            matrix[1, 3] = 0;

            matrix[2, 0] = 2 * (q[3] * q[1] + q[2] * q[0]);
            matrix[2, 1] = 2 * (q[2] * q[3] - q[1] * q[0]);
            matrix[2, 2] = 1 - 2 * (q[2] * q[2] + q[1] * q[1]);
            matrix[2, 3] = 0;

            matrix[3, 0] = 0;
            matrix[3, 1] = 0;
            matrix[3, 2] = 0;
            matrix[3, 3] = 1;

            return matrix;

        }
        public static bool EdgeIntersection(Point3D p1, Point3D p2,
        Point3D q1, Point3D q2, out Point3D p)
        {
            // p is set before any return, so a rejected case leaves it at the origin. The whole
            // test works in the XY plane; Z is ignored and the result has Z=0.
            p = new Point3D();
            // first, shortcut it
            if (Math.Max(p1.X, p2.X) < Math.Min(q1.X, q2.X))
                return false;

            if (Math.Min(p1.X, p2.X) > Math.Max(q1.X, q2.X))
                return false;

            if (Math.Max(q1.X, q2.X) < Math.Min(p1.X, p2.X))
                return false;

            if (Math.Min(q1.X, q2.X) > Math.Max(p1.X, p2.X))
                return false;

            if (Math.Max(p1.Y, p2.Y) < Math.Min(q1.Y, q2.Y))
                return false;

            if (Math.Min(p1.Y, p2.Y) > Math.Max(q1.Y, q2.Y))
                return false;

            if (Math.Max(q1.Y, q2.Y) < Math.Min(p1.Y, p2.Y))
                return false;

            if (Math.Min(q1.Y, q2.Y) > Math.Max(p1.Y, p2.Y))
                return false;


            //
            // two line intersect
            //
            double a1,a2,b1,b2,c1,c2,d;

            // Each segment becomes a line a*x + b*y + c = 0, with (a, b) normal to the segment.
            a1 = p2.Y-p1.Y;
            b1 = -(p2.X-p1.X);

            c1 = -(a1*p1.X + b1*p1.Y);

            a2 = q2.Y-q1.Y;
            b2 = -(q2.X-q1.X);
            c2 = -(a2*q1.X + b2*q1.Y);

            // d is the determinant of the two normals. Near zero means the segments are parallel
            // or collinear, and that returns false even when they overlap.
            d = a1*b2-a2*b1;

            if(Math.Abs(d)<COMMON.EPSILON) return false;

            d = 1/d;

            // Cramer's rule gives the crossing point. Example: (0,0)-(2,2) against (0,2)-(2,0)
            // gives d=-8 and p=(1,1).
            p.X = (b1*c2- b2*c1)*d;
            p.Y = (a2*c1- a1*c2)*d;
            p.Z = 0;

            //
            // check if p in edge p1-p2 and edge q1-q2
            //

            double k1,k2;

            // k1 and k2 are the parameters of p along each segment. They are measured in X, or in
            // Y when a segment is vertical.
            if(Math.Abs(p2.X-p1.X)>COMMON.EPSILON) {
                k1 = (p.X - p1.X)/(p2.X-p1.X);
            } else {
                k1 = (p.Y - p1.Y)/(p2.Y-p1.Y);
            }
            if (Math.Abs(q2.X - q1.X) > COMMON.EPSILON) {
                k2 = (p.X - q1.X) /(q2.X-q1.X);
            }
            else {
                k2 = (p.Y - q1.Y) / (q2.Y - q1.Y);
            } 

            // Both parameters must lie strictly between the ends. Segments that meet only at an
            // endpoint, with k of 0 or 1, do not count as intersecting.
            if (k1 >= COMMON.EPSILON && k1 <= (1-COMMON.EPSILON))  {
                if (k2 >= COMMON.EPSILON && k2 <= (1 - COMMON.EPSILON)) {
                    // Intersection found
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calculate circle center by 3 points
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        public static double Circle3P(Point3D p1, Point3D p2, Point3D p3, out Point3D center) {
            // The centroid is stored first. It is what the caller gets, together with -1, when the
            // points are collinear.
            center = new Point3D();
            center.X = (p1.X + p2.X + p3.X)/3;
				center.Y = (p1.Y + p2.Y + p3.Y)/3;
				center.Z = 0;

            double p2p1x = p2.X - p1.X;
				double p2p1y = p2.Y - p1.Y;
				double p2p1p2p1 = p2p1x*p2p1x + p2p1y*p2p1y;

            double p3p1x = p3.X - p1.X;
				double p3p1y = p3.Y - p1.Y;
				double p3p1p3p1 = p3p1x*p3p1x + p3p1y*p3p1y;

				// d is the 2D cross product of p2-p1 and p3-p1, twice the signed triangle area.
				// Near zero means the points are collinear.
				double d = p2p1x*p3p1y - p3p1x*p2p1y;
				if (Math.Abs(d) < COMMON.EPSILON) return -1;
				d *= 2;
				d = 1/d;

				// (rx, ry) is the circumcentre's offset from p1, and its length is the radius.
				// Example: (0,0), (2,0), (0,2) give d=1/8, rx=ry=1, centre (1,1) and radius
				// sqrt(2).
				double rx = (p2p1p2p1*p3p1y - p3p1p3p1*p2p1y)*d;
				double ry = (p2p1x*p3p1p3p1-p3p1x*p2p1p2p1)*d;

				center.X = p1.X+rx;
				center.Y = p1.Y+ry;
				center.Z=0;

				return Math.Sqrt(rx * rx + ry * ry);
        }
        public static double Circle3P2D(double p1x,double p1y,double p2x,double p2y,double p3x,double p3y, out Point3D center)
        {
            Point3D p1 = new Point3D(p1x, p1y, 0);
            Point3D p2 = new Point3D(p2x, p2y, 0);
            Point3D p3 = new Point3D(p3x, p3y, 0);

            // The 2D wrapper just builds points with Z=0, which Circle3P ignores anyway.
            return Circle3P(p1, p2, p3, out center);
        }
        public static Point3D TriangleNormalize(Point3D p1, Point3D p2, Point3D p3)
        {
            // The normal is (p2-p1) x (p3-p1) scaled to unit length, so vertex order decides its
            // direction. A degenerate triangle gives 1/0 and NaN components.
            Point3D n = new Point3D(0, 0, 1);
            Point3D s1 = new Point3D(0, 0, 1);
            Point3D s2 = new Point3D(0, 0, 1);

				s1.X = p2.X - p1.X;
				s2.X = p3.X - p1.X;
				s1.Y = p2.Y - p1.Y;
				s2.Y = p3.Y - p1.Y;
				s1.Z = p2.Z - p1.Z;
				s2.Z = p3.Z - p1.Z;

				n.X = s1.Y * s2.Z - s1.Z * s2.Y;
				n.Y = s1.Z * s2.X - s1.X * s2.Z;
				n.Z = s1.X * s2.Y - s1.Y * s2.X;

				double v = 1 / Math.Sqrt(n.X * n.X + n.Y * n.Y + n.Z * n.Z);

				n.X *= v;
				n.Y *= v;
				n.Z *= v;

            return n;
        }
        public static double AngleOfEdge(double dx, double dy)
        {
            // Returns the direction of (dx, dy) in [-pi, pi). Example: (-1,0) gives -pi rather
            // than pi, and (0,0) gives -pi/2.
            if (Math.Abs(dx) < COMMON.EPSILON)
            {
			    return dy>0 ? Math.PI/2 : -Math.PI/2;
					
            }
            else
            {
                if (dx > 0) return Math.Atan(dy / dx);
                else return dy>0 ? Math.PI + Math.Atan(dy / dx) : -Math.PI + Math.Atan(dy / dx);
            } 
                
        }
        public static double Distance(Point3D p1, Point3D p2)
        {
            // Squared lengths below EPSILON_XYZ, meaning distances under about 0.00316, return 0.
            // The | operator instead compares against EPSILON.
            double d = (p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y) + (p2.Z - p1.Z) * (p2.Z - p1.Z);
            if (d < COMMON.EPSILON_XYZ) return 0d;
            return Math.Sqrt(d);
        }
        public static Boolean LineFaceIntPoint(double[] p1, double[] p2, double height, out double[] p)
        {   
		    p = new double[3];
            //
            // exclude boundaries cases
            //

            if(p1[2] < height && p2[2]<height) return false;
            if(p1[2] > height && p2[2]>height) return false;

            // Both rejections are strict, so an endpoint lying on the plane passes. k interpolates
            // along the segment on z: with z from 0 to 10 and height 4, k=0.4. If both ends lie on
            // the plane, k is 0/0.
            double k = (height - p1[2]) / (p2[2] - p1[2]);

            p[0] = p1[0] + k * (p2[0] - p1[0]);
            p[1] = p1[1] + k * (p2[1] - p1[1]);

            p[2] = height;

            return true;
        }
        public static void TriangleControlProgressive(double[,,,] V, out double[,,,] T)
        {
            // Raises a triangular control net from level 3 to 4. V is indexed by (i,j,g) with sum
            // 3 and then coordinate k; T gets every (i,j,g) with sum 4. Each value is
            // (i*V[i-1,j,g] + j*V[i,j-1,g] + g*V[i,j,g-1])/4. Terms with a zero weight are
            // dropped, so border and corner branches avoid negative indices. V must span at least
            // 4x4x4x3, and T entries with other sums stay 0.
            T = new double[5,5,5,3];
            int n = 3; // level
            for (int k = 0; k < 3; k++)
            {
                for (int i = 0; i <= 4; i++)
                {
                    for (int j = 0; j <= 4; j++)
                    {
                        for (int g = 0; g <= 4; g++)
                        {
                            if (i + j + g == n+1) // the sum of index must = level number
                            {
                                //
                                // middle
                                //
                                if(i > 0 && j > 0 && g > 0) {
						            // Example: T[1,1,2] = (V[0,1,2] + V[1,0,2] + 2*V[1,1,1]) / 4.
						            T[i,j,g,k] = (i*V[i-1,j,g,k] + j*V[i,j-1,g,k]+ g*V[i,j,g-1,k])/(n+1);
					            }


					            //
					            // border cases
					            //

					            if(i == 0 && j > 0 && g > 0) {
						            T[i,j,g,k] = (j*V[i,j-1,g,k]+g*V[i,j,g-1,k])/(n+1);
					            }

					            if(i > 0 && j == 0 && g > 0) {
						            T[i,j,g,k] = (i*V[i-1,j,g,k]+g*V[i,j,g-1,k])/(n+1);
					            }

					            if(i > 0 && j > 0 && g == 0) {
						            T[i,j,g,k] = (i*V[i-1,j,g,k] + j*V[i,j-1,g,k])/(n+1);
					            }

					            //
					            // corner cases
					            //


					            if(i == 0 && j == 0 && g == n + 1) {
						            // At a corner the weight is 4 and the divisor is 4, so the
						            // original corner point is copied unchanged.
						            T[i,j,g,k] = V[i,j,g-1,k];
					            }

					            if(i == 0 && j == n + 1 && g == 0) {
						            T[i,j,g,k] = V[i, j - 1, g, k];
					            }

					            if(i == n + 1 && j == 0 && g == 0) {
						            T[i,j,g,k] = V[i - 1, j, g, k];
					
					            }



                            }
                        }
                    }
                }
            }
        }

    }
    public static class COMMON
    {
       /// <summary>
       /// These are mutable statics, so changing one changes every tolerance check in Algebra,
       /// Point3D and Vector.
       /// </summary>
       public static double MAXIUM = 1.0E16;
	   public static double EPSILON = 1.0E-16;
       public static double EPSILON_XYZ = 1E-5;
    }


    public class Point3DX
    {
        public double X = 0, Y = 0, Z = 0;

        public Point3DX() { }
        public Point3DX(double x,double y,double z) { X = x; Y = y; Z = z; }
    }

    public class Point3D {

       /// <summary>
       /// X, Y and Z read and write V, so the properties and the array are one storage.
       /// </summary>
       public double X { get { return V[0]; } set { V[0] = value; } }
       public double Y { get { return V[1]; } set { V[1] = value; } }
       public double Z { get { return V[2]; } set { V[2] = value; } }

        public double[] V = new double[3];

        public Point3D() { }

        public Point3D(double x, double y,double z) { V[0] = x;V[1]=y;V[2]=z; } 
 
        /// <summary>
        /// Clone gets a fresh V array. Plain assignment shares the same point object.
        /// </summary>
        public Point3D Clone() { return new Point3D(X,Y,Z); }

        /// <summary>
        /// Each operator returns a new point. Dividing by zero yields infinities, not an exception.
        /// </summary>
        public static Point3D operator +(Point3D a, Point3D b) { return new Point3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Point3D operator /(Point3D a, double b) { return new Point3D(a.X/b, a.Y/b,a.Z/b); }
        /// <summary>
        ///  Point difference
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Point3D operator -(Point3D a, Point3D b) { return new Point3D(a.X-b.X, a.Y-b.Y, a.Z-b.Z); }
        /// <summary>
        /// Distance Between 2 points
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static double operator |(Point3D a, Point3D b)
        {
            // Squared distances at or below EPSILON return 0.
            double f = (a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y)+ (a.Z - b.Z) * (a.Z - b.Z);
            if (f > COMMON.EPSILON) return Math.Sqrt(f);
            return 0;
        }

        public static double operator *(Point3D a, Point3D b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; } // dot product
        public static Point3D operator ^(Point3D a, Point3D b) { return new Point3D(a.Y*b.Z-a.Z*b.Y, a.Z*b.X-a.X*b.Z, a.X*b.Y-a.Y*b.X); } // cross product

        /// <summary>
        /// Normalizes to unit length. A near-zero point is returned as the same instance.
        /// </summary>
        public static Point3D operator ~(Point3D a) { double f = a * a; if (f > COMMON.EPSILON) return a / Math.Sqrt(f); else return a; }

        /// <summary>
        /// Copies references into the array, so the list and the array share the same point
        /// objects.
        /// </summary>
        public Point3D[] ToArray(List<Point3D> list)
        {
            Point3D[] r = new Point3D[list.Count];
            int index = 0;
            foreach(Point3D p in list) r[index++] =p;
            return r;
        }

        public List<Point3D> ToList(int n,Point3D[] array)
        {
            List<Point3D> r = new List<Point3D>();

            // n must not exceed array.Length, or indexing throws.
            for (int i = 0; i < n; i++) r.Add(array[i]);

            return r;
        }
    }
    
    public class Vector
    {

        public double X { get { return V[0]; } set { V[0] = value; } }
        public double Y { get { return V[1]; } set { V[1] = value; } }
        public double Z { get { return V[2]; } set { V[2] = value; } }
        public double W { get { return V[3]; } set { V[3] = value; } }

        public double[] V = new double[4];

        public Vector() { }

        /// <summary>
        /// This constructor sets W=0 for a direction. Project builds its input with W=1 so that
        /// translation applies.
        /// </summary>
        public Vector(double x, double y, double z) { V[0] = x; V[1] = y; V[2] = z; V[3] = 0; }

        public Vector(double x, double y, double z, double w) { V[0] = x; V[1] = y; V[2] = z; V[3] = w; }

        /// <summary>
        /// Copies the point's three coordinates and sets W=0.
        /// </summary>
        public Vector(Point3D p) { V[0] = p.V[0]; V[1] = p.V[1]; V[2] = p.V[2]; V[3] = 0; }

        public Vector(Point3D p,double w) { V[0] = p.V[0]; V[1] = p.V[1]; V[2] = p.V[2]; V[3] = w; }
    }

    public class Matrix
    {
        /// <summary>
        /// Each instance starts as its own 4x4 identity array.
        /// </summary>
        public double[,] ma = new double[,]{
                            {1,0,0,0},
				            {0,1,0,0},
				            {0,0,1,0},
				            {0,0,0,1}
                        };
        public Matrix() {}
    }
}
