using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
	/// <summary>
	/// AO Komponente für einen Temperatur-Sensor
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ITemperatureSensor))]
	[Guid(GUIDs.COM_TemperatureSensor)]
	public class TemperatureSensor : Sensor, ITemperatureSensor
	{
		/// <summary>
		/// interner Konstruktor
		/// </summary>
		protected TemperatureSensor() : base()
		{ }

		/// <summary>
		/// Konstruiert einen Temperatur-Sensor nach dem Namen der Gerätetype
		/// </summary>
		/// <param name="typeName">Name der Gerätetype des devices wie er auch bei 
		/// <see cref="ZALDEDEX.IO.Device.Create(System.Uri)">Device.Create</see> verwendet wird.</param>
		/// <remarks>
		/// Wird für <paramref name="typeName"/> ein Gerät verwendet, das nicht in 
		/// <see cref="ZALDEDEX.IO.ITemperatureSensor"/> konvertierbar ist, wird, wie erwartet
		/// eine Exception geworfen.
		/// </remarks>
		public TemperatureSensor(string typeName) : base(typeName)
		{
			// The base constructor has already required ISensor and created the device. This
			// narrows the requirement to ITemperatureSensor and puts the type name in the message.
			if(!(device is ZALDEDEX.IO.ITemperatureSensor))
				throw new ArgumentException(typeName + " is not a temperature sensor");
		}

		/// <summary>
		/// Temperatur des Sensors in °C
		/// </summary>
		public double GetTemperature()
		{
			return ((ZALDEDEX.IO.ITemperatureSensor)device).ReadValue(ZALDEDEX.Units.degCelsius);
		}
	}
}
