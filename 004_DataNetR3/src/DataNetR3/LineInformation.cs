/*
 * Holds one line segment's two endpoints and its drawing pen, with equality and hashing so
 * matching segments can be found in collections.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using DataNetBase;

using DataNetAPI;
using DataNetR3.Properties;

namespace DataNetR3
{
    public class LineInformation
    {
        public Point p1;
        public Point p2;
        public Pen pen;

        public LineInformation(Point p1, Point p2, Pen pen)
        {
            this.pen = pen;
            this.p1 = p1;
            this.p2 = p2;
        }
        /// <summary>
        /// Endpoints compare by value but the pen by reference, so a separate Pen that looks
        /// identical still differs; null or any other type gives false.
        /// </summary>
        public override bool Equals(System.Object oObject)
        {
            if (oObject is LineInformation)
            {
                LineInformation DeviceInformationObject = (LineInformation)(oObject);
                if (p1 != DeviceInformationObject.p1)
                {
                    return false;
                }
                if (p2 != DeviceInformationObject.p2)
                {
                    return false;
                }
                if (pen != DeviceInformationObject.pen)
                {
                    return false;
                }
                return true;
            }
            return false; 
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = p1.GetHashCode();
                // Multiplying by 31 makes order matter, so swapped endpoints usually hash
                // differently.
                hash = hash * 31 + p2.GetHashCode();
                // Identity hash, matching the reference check on pen in Equals; a null pen adds 0.
                hash = hash * 31 + RuntimeHelpers.GetHashCode(pen);
                return hash;
            }
        }
    }
}
