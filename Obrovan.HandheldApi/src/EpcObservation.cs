/*
 * Records one sighting of an EPC tag with its time, signal strength, antenna and read count;
 * identity comes from the EPC code alone.
 */
namespace Obrovan.HandheldApi
{
	using System;
    using Obrovan.EPC.TDT;

	public class EpcObservation
	{
		private EpcCode epcCode;
		private DateTime timeStamp;
		private int rssi;
		private int antenna;
		private int readCount;

		public EpcCode EpcCode
		{
			get{ return epcCode; }
			set{ epcCode = value; }
		}
		public DateTime TimeStamp
		{
			get{ return timeStamp; }
			set{ timeStamp = value; }
		}
		public int RSSI
		{
			get{ return rssi; }
			set{ rssi = value; }
		}
		public int Antenna
		{
			get{ return antenna; }
			set{ antenna = value; }
		}
		public int ReadCount
		{
			get{ return readCount; }
			set{ readCount = value; }
		}

		/// <summary>
		/// Antenna is not set here and stays 0 until it is assigned.
		/// </summary>
		public EpcObservation(EpcCode epc, DateTime timeStamp, int rssi, int readCount)
		{
			this.EpcCode = epc;
			this.TimeStamp = timeStamp;
            this.RSSI = rssi;
            this.ReadCount = readCount;
		}

		/// <summary>
		/// Two observations are equal when their EPC codes are equal, whatever their time, RSSI or
		/// counts; the exact type check means an instance of a subclass never equals a base
		/// instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			EpcObservation nhepcObservation = (EpcObservation)obj;

			return IsEPCCodeEqual(nhepcObservation);
		}

		/// <summary>
		/// Hashes only the EPC code to match Equals, so EpcCode must be non-null when this is
		/// called.
		/// </summary>
		public override int GetHashCode()
		{
			return EpcCode.GetHashCode();
		}
		
		private bool IsEPCCodeEqual(EpcObservation nhepcObservation)
		{
			return EpcCode.Equals(nhepcObservation.EpcCode);
		}
	}
}
