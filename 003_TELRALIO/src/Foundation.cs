namespace TELRALIO
{
	/// <summary>
	/// TELRALIO FOUNDATION
	/// </summary>
    public class Foundation
	{
		#region Construction

        /// <summary>
        /// Defaultconstructor
        /// </summary>
		public Foundation()
		{         
        }

        #endregion
    }
}
