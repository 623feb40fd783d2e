/*
 * Moves a two-axis goniometer over GPIB using two devices: a unit that reports horizontal and
 * vertical angles, and a control unit that takes single-byte motor commands and reports an Auto
 * switch. Connect must run before DoMoveTo. Each pass of DoMoveTo reads both angles, and SetSpeed
 * picks a step from 0 to 7 per axis from the remaining distance, sending a byte only when speed or
 * direction changes. The pass also checks that the control unit is in Auto. The loop ends once
 * both axes read exactly their rounded targets; on any error both axes get a stop byte and the
 * error is rethrown.
 */
using System;
using System.IO;
using System.IO.Ports;

using ZALDEDEX.Device;

namespace ZALDEDEX.IO.ELVIFEN
{
    public abstract class Goniometer
    {
        protected ControlUnit m_cu;
        protected GoniometerUnit m_gu;
        /// <summary>
        /// Upper distance bounds for horizontal steps 1 to 6, with anything farther giving step 7;
        /// for example, 5 degrees left gives step 3.
        /// </summary>
        private float[] HSpeedDiff = new float[] { 0.2f, 2.5f, 7.5f, 9f, 12f, 15f };
        /// <summary>
        /// Vertical bounds; for example, 1.0 left passes 0.15, 0.15 and 0.8 and stops at 1.5,
        /// giving step 4.
        /// </summary>
        private float[] VSpeedDiff = new float[] { 0.15f, 0.15f, 0.8f, 1.5f, 2.5f, 3f };

        public ControlUnit CUnit { get { return m_cu; } set { m_cu = value; } }
        public GoniometerUnit GUnit { get { return m_gu; } set { m_gu = value; } }

        /// <summary>
        /// The named adapter must be a GPIB adapter, otherwise the cast throws; both units share it
        /// at their own addresses.
        /// </summary>
        public void Connect(string adapter, int GoniometerUnitAddr, int ControlUnitAddr)
        {
            GPIB gpib = (GPIB)IO.Adapter.Get(adapter);
            GUnit = new GoniometerUnit(gpib, GoniometerUnitAddr);
            CUnit = new ControlUnit(gpib, ControlUnitAddr);
        }
        /// <summary>
        /// Only drops the references and sends nothing to either unit.
        /// </summary>
        public void Disconnect()
        {
            GUnit = null;
            CUnit = null;
        }

        /// <summary>
        /// currentSpeed holds direction times step, so a byte goes out whenever the step or
        /// direction changes. At zero distance the previous direction is kept, so the stop byte
        /// matches the last motion.
        /// </summary>
        protected void SetSpeed(float currentAngle, float targetAngle, byte speedBaseByte, byte startMotorByte, ref int currentSpeed, ref int currentDirection, ref float[] speedDiff)
        {
            float angleDiff = Math.Abs(currentAngle - targetAngle);
            // Does nothing when the axis is on target and already stopped.
            if (angleDiff != 0 || currentSpeed != 0)
            {
                if (angleDiff != 0)
                {
                    currentDirection = (currentAngle > targetAngle) ? -1 : +1;
                }

                int newspeed = angleDiff == 0 ? 0 :
                               angleDiff <= speedDiff[0] ? 1 :
                               angleDiff <= speedDiff[1] ? 2 :
                               angleDiff <= speedDiff[2] ? 3 :
                               angleDiff <= speedDiff[3] ? 4 :
                               angleDiff <= speedDiff[4] ? 5 :
                               angleDiff <= speedDiff[5] ? 6 : 7;

                // Horizontal example with base 23: up at step 3 sends 23+8-3 = 28, down at step 3
                // sends 20, and stop sends 31 or 23.
                if (currentDirection * newspeed != currentSpeed)
                {
                    m_cu.Send((byte)(currentDirection < 0 ? speedBaseByte - newspeed : speedBaseByte + 8 - newspeed));
                    // The start byte follows the speed byte only when the axis was stopped.
                    if (currentSpeed == 0)
                    {
                        m_cu.Send(startMotorByte);
                    }
                    currentSpeed = currentDirection * newspeed;
                }
            }

        }

        public void DoMoveTo(float A1, float A2)
        {
            // Targets are rounded to two decimals, and an axis stops only when its read angle
            // equals the target exactly.
            float angleH = (float)Math.Round(A1, 2);
            float angleV = (float)Math.Round(A2, 2);
            int currentSpeed_H = 0;
            int currentSpeed_V = 0;
            int currentDirection_H = 1;
            int currentDirection_V = 1;

            try
            {
                do
                {
                    // One reading feeds both axes in each pass.
                    GoniometerUnitReading gr = m_gu.GetReading();
                    SetSpeed(gr.AngleH, angleH, 23, 1, ref currentSpeed_H, ref currentDirection_H, ref HSpeedDiff);
                    SetSpeed(gr.AngleV, angleV, 55, 33, ref currentSpeed_V, ref currentDirection_V, ref VSpeedDiff);
                    // Leaving Auto throws, which sends control through the catch below and stops
                    // both axes.
                    ControlUnitReading cr = m_cu.GetReading();
                    if (!cr.AutoSwitch)
                    {
                        throw new IOException("Gonio: Bitte seien Sie so freundlich, auf 'Auto' zu schalten status=" + cr);
                    }
                }
                while (currentSpeed_H != 0 || currentSpeed_V != 0);
            }
            catch
            {
                // Sends each axis its speed-0 byte in the last direction, as SetSpeed would, then
                // rethrows; the bare catch means any exception stops the motors.
                m_cu.Send((byte)(currentDirection_H < 0 ? 23 : 31));
                m_cu.Send((byte)(currentDirection_V < 0 ? 55 : 63));
                throw;
            }      
        }
    }
}
