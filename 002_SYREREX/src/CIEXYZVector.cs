/*
 * Wraps a Tools.General.Colorimetry CIE XYZ vector for COM. The three properties read and write
 * straight through to the wrapped vector, and SYREREXSystem reads the internal field to run gamut
 * correction on it.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using Tools.General.Colorimetry;

namespace SYREREX
{

    [ComVisible(true)]
    [Guid(GUIDs.COM_CIEXYZVector)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ICIEXYZVector))]
    public sealed class CIEXYZVector : AOBase, ICIEXYZVector
    {
        internal readonly Tools.General.Colorimetry.CIEXYZVector _ciexyz_vector;

        /// <summary>
        /// COM activation needs a public parameterless constructor, so this one builds a default
        /// vector.
        /// </summary>
        public CIEXYZVector()
        {
            this._ciexyz_vector = new Tools.General.Colorimetry.CIEXYZVector();
        }

        internal CIEXYZVector(double cieX, double cieY, double cieZ)
        {
            this._ciexyz_vector = new Tools.General.Colorimetry.CIEXYZVector(cieX, cieY, cieZ);
        }

        /// <summary>
        /// Stores the given vector as is; SYREREXSystem uses this to hand back gamut correction
        /// results.
        /// </summary>
        internal CIEXYZVector(Tools.General.Colorimetry.CIEXYZVector ciexyz)
        {
            this._ciexyz_vector = ciexyz;
        }



        public double CIEX
        {
            get { return _ciexyz_vector.CIEX; }
            set { _ciexyz_vector.CIEX = value; }
        }

        public double CIEY
        {
            get { return _ciexyz_vector.CIEY; }
            set { _ciexyz_vector.CIEY = value; }
        }

        public double CIEZ
        {
            get { return _ciexyz_vector.CIEZ; }
            set { _ciexyz_vector.CIEZ = value; }
        }


    }
}
