/*
 * Turns a parsed RESET block into a single HYSYS cutter. The constructor runs SetValue, which
 * copies the block text into P2Paragraphy and reads the METHOD, FEED, PRODUCT and CONSTANT child
 * lines. It then registers the instance in the shared g_Map under the RESET key joined with the
 * UID. Convert2HYSYSObj later maps FEED to the cutter's inlet, PRODUCT to its outlet, CONST to its
 * transfer basis and METHOD to its fluid package.
 */
using System;

namespace P2Objects
{
    using Common;
    using HYSYSObjects;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class of P2Reset
    /// </summary>
    public class P2Reset : P2UnitOperationBase
    {
        /// <summary>
        /// Gets or sets CONST
        /// </summary>
        public TransferBasisEnum CONST { get; set; }

        /// <summary>
        /// Gets or sets METHOD
        /// </summary>
        public string METHOD { get; set; }

        /// <summary>
        /// Gets or sets PRODUCT
        /// </summary>
        public string PRODUCT { get; set; }

        /// <summary>
        /// Gets or sets FEED
        /// </summary>
        public string FEED { get; set; }

        /// <summary>
        /// Initializes a new instance of the P2Reset class.
        /// </summary>
        /// <param name="obj">The parsed source object</param>
        public P2Reset(P2BaseObject obj)
        {
            // An exception from parsing or from the g_Map registration is caught and only logged,
            // so the object is still constructed; if SetValue throws, the instance is never
            // registered.
            try
            {
                this.SetValue(obj);
                P2BaseObject.g_Map.Add(CUnitOperation.RESET + this.UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Warnning, WarningLevel.Low, string.Format(P2Globalization.GetString("ParseUO"), "RESET", this.UID));
            }
            finally
            {
                // This runs whether or not an exception occurred, so a set bMappingError logs the
                // same warning even after a successful registration.
                if (this.bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Warnning, WarningLevel.Low, string.Format(P2Globalization.GetString("ParseUO"), "RESET", this.UID));
                }
            }
        }

        /// <summary>
        /// Parses the values of the unit operation.
        /// </summary>
        /// <param name="obj">The parsed source object</param>
        private void SetValue(P2BaseObject obj)
        {
            // P2Paragraphy collects the header and then each child's text, one per line, and later
            // becomes the cutter's conversion note.
            this.P2Paragraphy = obj.ToString() + "\n";

            var strTmpName = ParseUtilty.RemoveHead(obj.Name, ' ').Trim();
            this.SetHeadData(strTmpName);

            // Each child is tried on its own: a failure sets bParsingError and moves on, so one
            // bad line does not lose the other fields. A repeated keyword overwrites the earlier
            // value.
            foreach (P2BaseObject objChild in obj.Children)
            {
                try
                {
                    this.P2Paragraphy = this.P2Paragraphy + objChild.ToString() + "\n";
                    // Keywords are matched on the upper-cased name, so every value read from it is
                    // upper case too.
                    var strChildStart = objChild.Name.ToUpper();

                    if (strChildStart.StartsWith(CUnitOperation.METHOD))
                    {
                        strChildStart = ParseUtilty.RemoveHead(strChildStart, ' ').Trim();
                        this.METHOD = ParseUtilty.GetStringValue(strChildStart);

                        continue;
                    }

                    if (strChildStart.StartsWith(CUnitOperation.FEED))
                    {
                        strChildStart = ParseUtilty.RemoveHead(strChildStart, ' ').Trim();
                        this.FEED = ParseUtilty.GetStringValue(strChildStart);

                        continue;
                    }

                    if (strChildStart.StartsWith(CUnitOperation.PRODUCT))
                    {
                        strChildStart = ParseUtilty.RemoveHead(strChildStart, ' ').Trim();
                        this.PRODUCT = ParseUtilty.GetStringValue(strChildStart);

                        continue;
                    }

                    if (strChildStart.StartsWith(CUnitOperation.CONSTANT))
                    {
                        strChildStart = ParseUtilty.RemoveHead(strChildStart, ' ').Trim();
                        strChildStart = ParseUtilty.GetStringValue(strChildStart);

                        // The first matching prefix wins, so the order of these checks decides any
                        // overlap. A value that matches none of the five leaves CONST at its
                        // previous value, which is the enum default when no CONSTANT line parsed.
                        if (strChildStart.StartsWith(CUnitOperation.TEMPERATURE))
                        {
                            CONST = TransferBasisEnum.TEMPERATURE;
                        }
                        else if (strChildStart.StartsWith(CUnitOperation.ENTH))
                        {
                            CONST = TransferBasisEnum.ENTHALPY;
                        }
                        else if (strChildStart.StartsWith(CUnitOperation.VFRAC))
                        {
                            CONST = TransferBasisEnum.VAPOURFRACTION;
                        }
                        else if (strChildStart.StartsWith(CUnitOperation.DEW))
                        {
                            CONST = TransferBasisEnum.DEWTEMPERATURE;
                        }
                        else if (strChildStart.StartsWith(CUnitOperation.BUBBLE))
                        {
                            CONST = TransferBasisEnum.BUBBLETEMPERATURE;
                        }
                    }
                }
                catch (Exception)
                {
                    this.bParsingError = true;
                }
            }
        }

        /// <summary>
        /// Converts the unit operation to HYSYS objects.
        /// </summary>
        /// <returns>The object to be created in HYSYS</returns>
        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            // The cutter is added to the list before its fields are set; the list holds the same
            // reference, so the later assignments still show in the result.
            List<HYSYSBaseObject> lstResults = new List<HYSYSBaseObject>();
            try
            {
                //Value block
                HYSYSCutter objHysysCutter = new HYSYSCutter();
                lstResults.Add(objHysysCutter);
                objHysysCutter.UID = this.UID;
                objHysysCutter.ConvertNotes.Add(this.P2Paragraphy);

                objHysysCutter.InletStreams.Add(this.FEED);

                objHysysCutter.OutletStreams.Add(this.PRODUCT);

                objHysysCutter.TransferBasis = this.CONST;
                objHysysCutter.FluidPackage = this.METHOD;


                // SetCreateStreams is handed the same list that this method returns.
                objHysysCutter.SetCreateStreams(lstResults);
            }
            catch
            {
            }

            // Exceptions are swallowed, so a failure midway still returns whatever is already in
            // the list, possibly a partly filled cutter.
            return lstResults.ToArray();
        }
    }
}
