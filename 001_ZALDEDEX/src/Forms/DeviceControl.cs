/*
 * Binds a panel to one IDevice at a time. Assigning Device first runs the DeviceDetached hook and
 * drops the old device's reading subscription, then subscribes to the new device and runs
 * DeviceAttached. Readings arrive through an event found by reflection and are passed to the
 * virtual OnReading, so subclasses override hooks and never touch the event wiring.
 */
using ZALDEDEX.IO;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZALDEDEX.Forms {
    public class DeviceControl : LuminousPanel {
        private IDevice device;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public IDevice Device {
            get { return device; }
            set {
                // Reassigning the same device returns early, so the reading handler is never
                // subscribed twice.
                if (device == value) return;
                if (device != null) {
                    // The detach hook runs while device still refers to the old device, before its
                    // handler is removed.
                    DeviceDetached();
                    ReadingEvent(false);
                    device = null;
                }
                device = value;
                if (device != null) {
                    ReadingEvent(true);
                    DeviceAttached();
                }
            }
        }

        public bool Connected {
            // False both when no device is set and when the device's Connection is null.
            get { return device != null && device.Connection != null; }
        }

        private void HandleConnectChangedEvent(object source, EventArgs args) {
            OnConnectChanged();
        }

        protected virtual void OnConnectChanged() { }

        private void HandleReadingEvent(object source, ReadingEventArgs args) {
            OnReading(args.Reading);
        }

        protected virtual void OnReading(Reading reading) { }

        /// <summary>
        /// Adds HandleReadingEvent to a reading device's OnReadingHandler event, or removes it.
        /// </summary>
        private void ReadingEvent(bool add) {
            // A device type with no event named OnReadingHandler is skipped silently, so any
            // IDevice can be attached.
            var readingEvent = device.GetType().GetEvent("OnReadingHandler");
            if (readingEvent == null) return;
            // Binds the private HandleReadingEvent on this instance; the event's handler type must
            // match its (object, ReadingEventArgs) signature or CreateDelegate throws.
            var handler = Delegate.CreateDelegate(readingEvent.EventHandlerType, this, "HandleReadingEvent");
            // Removal works with a freshly built delegate because delegates with the same target
            // and method compare equal.
            if (add) readingEvent.AddEventHandler(device, handler);
            else readingEvent.RemoveEventHandler(device, handler);
        }

        protected virtual void DeviceAttached() { }

        protected virtual void DeviceDetached() { }
    }
}
