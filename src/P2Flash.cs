/*
 * Translates one FLASH unit-operation block of the P2 input into HYSYS model objects. The
 * constructor parses the block's head line and child lines into properties and nested value
 * objects: temperature and pressure conditions, products, specs, defines and entrainments. It
 * keeps the raw text in P2Paragraphy and registers the instance in g_Map. Convert2HYSYSObj then
 * builds a HYSYSSeparator, fills in products, the condition, the TPSPEC override and entrainments
 * in that order, and swaps the separator for one heater or valve when only one real product
 * exists. Parse failures set bParsingError or the static _ParsingError, mapping failures set
 * bMappingError, and all of them are reported through DebugPrint instead of being thrown.
 */
using Common;
using H = HYSYSObjects;
using System;
using System.Linq;
using System.Collections.Generic;

namespace P2Objects
{
    public class P2Flash : P2UnitOperationBase
    {
        /// <summary>
        /// Shared by every P2Flash instance and by all the nested parser classes below, which set
        /// it when any property piece fails. The constructor's finally block reads it together with
        /// bParsingError to decide whether to log a parse warning.
        /// </summary>
        private static bool _ParsingError;

        /// <summary>
        /// The separator under construction. It is null until Convert2HYSYSObj creates it, and the
        /// Set* helpers either return early when it is missing or are only called after it exists.
        /// </summary>
        private H.HYSYSSeparator _Flash;

        /// <summary>
        /// The list that Convert2HYSYSObj returns. SelectEquipmentForReplace receives this field by
        /// ref, so assigning a new list there replaces the field itself. Mixers added later through
        /// _HysysObjects therefore land in the same list that is returned.
        /// </summary>
        private List<H.HYSYSBaseObject> _HysysObjects;

        /// <summary>
        /// Built from a SPEC child line as a CONTROLLER specification tied to this UID. It is
        /// copied onto the separator and read again by the SetSpec overload when a heater or valve
        /// replaces the separator.
        /// </summary>
        public Specification SPEC { get; set; }

        /// <summary>
        /// Acts as a flag: it is set to the literal text KPRINT whenever the head line contains
        /// that keyword, and is null otherwise.
        /// </summary>
        public string KPRINT { get; set; }

        /// <summary>
        /// Conversion only tests this for emptiness; a non-empty value adds a not-converted note to
        /// the separator.
        /// </summary>
        public string OPERATION_PHASE { get; set; }

        /// <summary>
        /// The lowest-priority condition in SetTempAndPres. It is used only when none of the dew,
        /// bubble, isentropic or adiabatic conditions is present.
        /// </summary>
        public Isothermal ISOTHERMAL { get; set; }

        /// <summary>
        /// SetTempAndPres uses this only when its IsAdiabatic is true. Its duty then decides
        /// between a valve and a heater in SelectEquipmentForReplace.
        /// </summary>
        public Adiabatic ADIABATIC { get; set; }

        /// <summary>
        /// DEW, DEWHC and DEWWATER exclude each other in SetTempAndPres. It takes the first
        /// non-null one in that order and marks the separator IsDew.
        /// </summary>
        public FlashUnitValues DEW { get; set; }

        public FlashUnitValues DEWHC { get; set; }

        public FlashUnitValues DEWWATER { get; set; }

        /// <summary>
        /// Marks the separator IsBubble, which later gives a replacing heater a CLFRAC of 1.
        /// </summary>
        public FlashUnitValues BUBBLE { get; set; }

        /// <summary>
        /// Maps to no values. When it is the chosen condition, only a not-converted note is
        /// recorded.
        /// </summary>
        public FlashUnitValues ISENTROPIC { get; set; }

        /// <summary>
        /// Only its temperature reaches the separator, but it still counts as a dew condition and
        /// sets IsDew.
        /// </summary>
        public UpperDewPoint UPPERDEWPOINT { get; set; }

        /// <summary>
        /// Applied by SetSpec after SetTempAndPres, so its temperature, pressure and pressure drop
        /// overwrite whatever the chosen condition set.
        /// </summary>
        public FlashUnitValues TPSPEC { get; set; }

        /// <summary>
        /// Stays null until the first ENTRAINMENT line; each further line appends one more entry.
        /// </summary>
        public List<Entrainment> ENTRAINMENTs { get; set; }

        /// <summary>
        /// Notes about unconverted input, gathered while the separator is set up. They are copied
        /// onto a replacing heater or valve, because the separator that also carries them is then
        /// discarded.
        /// </summary>
        private List<string> _RecordedConvertedNotes = new List<string>();

        /// <summary>
        /// 初始化P2Flash类对象，并进行P2Flash数据结构解析
        /// </summary>
        /// <param name="obj">闪蒸器P2数据</param>
        public P2Flash(P2BaseObject obj)
        {
            try
            {
                // SetValue catches failures per property piece. An exception reaching this catch
                // comes from the steps outside those blocks, such as reading or splitting the head
                // text.
                this.SetValue(obj);
                // Registration happens only if SetValue returned normally. The key joins the FLASH
                // keyword constant with the parsed UID, so the UID must be read first.
                g_Map.Add(CUnitOperation.FLASH + this.UID, this);
            }
            catch (Exception)
            {
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High, (string.Format(P2Globalization.GetString("ParseUO"), "FLASH", this.UID)));
            }
            finally
            {
                // Logs the parse warning even when construction completed, if any piece failed.
                // The static flag may have been set by a nested parser working for any instance.
                if (bParsingError || _ParsingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High, (string.Format(P2Globalization.GetString("ParseUO"), "FLASH", this.UID)));
                }
            }
        }

        /// <summary>
        /// 设置闪蒸器相关属性
        /// </summary>
        /// <param name="obj">闪蒸器对象</param>
        private void SetValue(P2BaseObject obj)
        {
            // P2Paragraphy collects the raw P2 text of the head line and of every child line
            // below, one per line. It is later attached as a conversion note to the separator or
            // to its replacement.
            this.P2Paragraphy = obj.ToString() + "\n";
            string strSource = ParseUtilty.RemoveHead(obj.Name, ' ');
            // Splits the head text at the UID, NAME and KPRINT keywords. The text is upper-cased
            // first, so UID and NAME are read from upper-cased text.
            var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.UID, CUnitOperation.NAME, CUnitOperation.KPRINT }, strSource.ToUpper());
            List<string> strProperties = new List<string>();
            foreach (var it in Dics)
            {
                strProperties.Add(it.Content);
            }
            // Each piece has its own try block, so a malformed piece only sets bParsingError and
            // the remaining pieces are still read.
            foreach (var str in strProperties.ToArray())
            {
                try
                {
                    string tmpStr = str;
                    tmpStr = tmpStr.ToUpper();
                    if (tmpStr.ToUpper().StartsWith(CUnitOperation.UID))
                    {
                        this.UID = ParseUtilty.GetStringValue(tmpStr);
                    }
                    else if (tmpStr.ToUpper().StartsWith(CUnitOperation.NAME))
                    {
                        this.Name = ParseUtilty.GetStringValue(tmpStr);
                    }
                    else if (tmpStr.ToUpper().StartsWith(CUnitOperation.KPRINT))
                    {
                        this.KPRINT = "KPRINT";
                    }
                }
                catch (Exception)
                {
                    this.bParsingError = true;
                }

            }
            // Child lines are dispatched by keyword prefix and the first matching branch wins, so
            // the order of these tests decides which property a line fills. A line that matches
            // none is kept only in P2Paragraphy.
            foreach (var basePair in obj.Children)
            {
                try
                {

                    this.P2Paragraphy = this.P2Paragraphy + basePair.ToString() + "\n";
                    // Each FEED line starts a new list, so a later FEED line replaces the feeds of
                    // an earlier one instead of adding to them.
                    if (basePair.Name.ToUpper().StartsWith(CUnitOperation.FEED))
                    {
                        this.FEED = new List<string>();
                        // Feed names may be separated by spaces or commas. Each is trimmed, passed
                        // to NameHelper.NotesName and stored in its NameHelper.ConvertName form,
                        // so FEED holds converted names.
                        string[] feedsTAS = ParseUtilty.CutBySpaceOrComma(ParseUtilty.RemoveHead(basePair.Name, ' '));
                        foreach (var feed in feedsTAS)
                        {
                            string feedStr = feed.Trim();
                            NameHelper.NotesName(feedStr, true);
                            feedStr = NameHelper.ConvertName(feedStr, true);
                            this.FEED.Add(feedStr);
                        }
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.OPERATION_PHASE))
                    {
                        string modeStr = ParseUtilty.GetStringValue(basePair.Name);

                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.PRODUCT))
                    {
                        string productStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        // Product receives the text upper-cased, the same way the nested parsers
                        // handle their own text.
                        this.PRODUCT = new Product(productStr.ToUpper());
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.ISOTHERMAL))
                    {
                        string isoStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.ISOTHERMAL = new Isothermal(isoStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.ADIABATIC))
                    {
                        string adiabaticStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.ADIABATIC = new Adiabatic(adiabaticStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.DEW))
                    {
                        string dewStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.DEW = new FlashUnitValues(dewStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.DEWHC))
                    {
                        string dewhcStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.DEWHC = new FlashUnitValues(dewhcStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.DEWWATER))
                    {
                        string dewWaterStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.DEWWATER = new FlashUnitValues(dewWaterStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.BUBBLE))
                    {
                        string bubbleStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.BUBBLE = new FlashUnitValues(bubbleStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.ISENTROPIC))
                    {
                        string isotropicStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.ISENTROPIC = new FlashUnitValues(isotropicStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.UPPERDEWPOINT))
                    {
                        string upperdpStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.UPPERDEWPOINT = new UpperDewPoint(upperdpStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.TPSPEC))
                    {
                        string tpspecStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.TPSPEC = new FlashUnitValues(tpspecStr);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.SPEC))
                    {
                        // The spec text is upper-cased and trimmed before Specification parses it
                        // as a CONTROLLER spec owned by this UID.
                        string spec = ParseUtilty.RemoveHead(basePair.Name.ToUpper(), ' ').Trim();
                        this.SPEC = new Specification(spec, "CONTROLLER", this.UID);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.DEFINE))
                    {
                        // Each DEFINE line is appended to GlobalDefine. SetTempAndPres later scans
                        // this list for DUTY defines.
                        DEFINE define = new DEFINE(ParseUtilty.RemoveHead(basePair.Name.ToUpper(), ' '), "FLASH", this.UID);
                        this.GlobalDefine.Add(define);
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.ENTRAINMENT))
                    {
                        // The entrainment list is created on first use, so several ENTRAINMENT
                        // lines accumulate.
                        if (this.ENTRAINMENTs == null)
                        {
                            this.ENTRAINMENTs = new List<Entrainment>();
                        }
                        string entrainmentStr = ParseUtilty.RemoveHead(basePair.Name, ' ');
                        this.ENTRAINMENTs.Add(new Entrainment(entrainmentStr));
                    }
                    else if (basePair.Name.ToUpper().StartsWith(CUnitOperation.METHOD))
                    {
                        // The upper-cased METHOD value later becomes the fluid package of the
                        // separator and of any mixer created for it.
                        this.METHOD = ParseUtilty.GetStringValue(basePair.Name.ToUpper());
                    }
                }
                catch (Exception)
                {
                    // A failure here keeps the properties set by earlier lines and moves on to the
                    // next child line.
                    this.bParsingError = true;
                }
            }
        }

        /// <summary>
        /// 转换为HYSYS的数据结构
        /// </summary>
        /// <returns></returns>
        public override HYSYSObjects.HYSYSBaseObject[] Convert2HYSYSObj()
        {
            // A fresh list on every call, so the returned array holds only objects built during
            // this conversion.
            _HysysObjects = new List<HYSYSObjects.HYSYSBaseObject>();
            try
            {
                _Flash = new HYSYSObjects.HYSYSSeparator();
                // The separator's first note is the raw P2 text of the whole block.
                _Flash.ConvertNotes.Add(this.P2Paragraphy);
                _HysysObjects.Add(_Flash);
                _Flash.UID = this.UID;
                _Flash.Name = this.Name;
                // The energy stream name comes from the UID; for example, UID F1 gives F1_Energy.
                _Flash.EnergyStream = this.UID + "_Energy";
                _Flash.SPEC = this.SPEC;
                if (this.FEED != null)
                {
                    for (int i = 0; i < this.FEED.Count; i++)
                    {
                        _Flash.InletStreams.Add(this.FEED[i]);
                    }
                }
                // The order matters. Products and separator type come first, then the temperature
                // and pressure condition, then TPSPEC, which overwrites the condition's values,
                // then entrainments. SelectEquipmentForReplace at the end reads the flags, duty,
                // temperature and pressure that these steps set.
                this.SetProductAndSeparatorType();
                this.SetTempAndPres();
                this.SetSpec();
                SetEntrainment();
                if (!string.IsNullOrEmpty(this.OPERATION_PHASE))
                {
                    _Flash.ConvertNotes.Add(string.Format(@"PHSASE {0}", P2Globalization.GetString("WasNotConverted")));
                }
                // Set before replacement, because a replacing heater or valve copies the
                // separator's FluidPackage.
                if (!string.IsNullOrEmpty(this.METHOD))
                {
                    _Flash.FluidPackage = this.METHOD;
                }
                _Flash.SetCreateStreams(_HysysObjects);
                // Defines go to the separator only when some exist. A replacing heater or valve
                // then copies _Flash.GlobalDefine.
                if (this.GlobalDefine.Count > 0)
                {
                    _Flash.GlobalDefine = this.GlobalDefine;
                    _Flash.SeparateDefines();
                }
                // May throw away the separator and everything added to the list so far, putting a
                // heater or valve in their place. _HysysObjects is passed by ref so that this
                // replacement is what gets returned.
                SelectEquipmentForReplace(_Flash, ref _HysysObjects);
            }
            catch (System.Exception ex)
            {
                // A failure is logged, and the objects added to the list before the failure are
                // still returned below.
                DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High, (string.Format(P2Globalization.GetString("ConvertUO"), "FLASH", this.UID)));
            }
            finally
            {
                // The helpers record their failures in bMappingError instead of throwing, so this
                // reports them even when conversion ran to the end.
                if (bMappingError)
                {
                    DebugPrint.OutputDebugString(DebugLevel.Debug, WarningLevel.High, (string.Format(P2Globalization.GetString("ConvertUO"), "FLASH", this.UID)));
                }
            }
            return _HysysObjects.ToArray();
        }

        /// <summary>
        /// 设置Seperator的产品和类型
        /// </summary>
        private void SetProductAndSeparatorType()
        {

            if (_Flash == null)
            {
                return;
            }
            try
            {
                if (this.PRODUCT != null)
                {
                    // Outlet streams follow the order of AddedPropertyList, one stream name for
                    // each product key that was given.
                    foreach (var item in this.PRODUCT.AddedPropertyList)
                    {
                        this._Flash.OutletStreams.Add(this.PRODUCT.GetProperty(item).ToString());
                    }
                    //if product has "S=", remove reference
                    if (!string.IsNullOrEmpty(this.PRODUCT.S))
                    {
                        if (this._Flash.OutletStreams.Contains(this.PRODUCT.S))
                        {
                            this._Flash.OutletStreams.Remove(this.PRODUCT.S);
                        }
                        if (this.PRODUCT != null && !string.IsNullOrEmpty(this.PRODUCT.S))
                        {
                            // The note goes both onto the separator and into
                            // _RecordedConvertedNotes, so it survives if a heater or valve
                            // replaces the separator.
                            string noteStr = P2Globalization.GetString("Flash_ProductSolidStream") + " " + this.PRODUCT.S + " " + P2Globalization.GetString("WasNotConverted");
                            _Flash.ConvertNotes.Add(noteStr);
                            _RecordedConvertedNotes.Add(noteStr);
                        }
                    }
                    // The separator is three-phase when more than two outlets remain after S is
                    // removed, or when there is a water product but no vapour product. For
                    // example, V=A, L=B, W=C gives three outlets and three-phase. L=B, W=C has two
                    // outlets but no V, so it is also three-phase. V=A, L=B, S=D drops D and stays
                    // two-phase.
                    if (this._Flash.OutletStreams.Count > 2 || (string.IsNullOrEmpty(this.PRODUCT.V) && !string.IsNullOrEmpty(this.PRODUCT.W)))
                    {
                        this._Flash.SeparatorType = H.HYSYSSeparatorType.ThreePhase;
                        // With neither V nor M, the vapour outlet gets a name from
                        // NameHelper.CreateName for this UID, so it is not left empty.
                        if (string.IsNullOrEmpty(this.PRODUCT.V) && string.IsNullOrEmpty(this.PRODUCT.M))
                        {
                            _Flash.VapourOutletStream = NameHelper.CreateName(true, this.UID);

                        }
                        else
                        {
                            _Flash.VapourOutletStream = this.PRODUCT.V;
                        }
                        _Flash.LiquidOutletStream = this.PRODUCT.L;
                        _Flash.HeavyLiquidtStream = this.PRODUCT.W;
                        // A mixed product M is made by a mixer attached to the separator. The
                        // outlet list is reset to M, and a mixer from
                        // HYSYSObjectHelper.AddMixerToSeparator is added to the object list with
                        // METHOD as its fluid package. W is then appended, so the outlets end up
                        // as M followed by W.
                        if (!string.IsNullOrEmpty(this.PRODUCT.M))
                        {
                            _Flash.HasMixedProduct = true;
                            _Flash.OutletStreams.Clear();
                            _Flash.OutletStreams.Add(this.PRODUCT.M);
                            var mixer = HYSYSObjectHelper.AddMixerToSeparator(_Flash);
                            mixer.FluidPackage = this.METHOD;
                            this._HysysObjects.Add(mixer);
                            mixer.SetCreateStreams(_HysysObjects);
                            string noteStr = string.Format(P2Globalization.GetString("Flash_MixtureStreamToMixcer"), PRODUCT.M.ToString());
                            _Flash.ConvertNotes.Add(noteStr);
                            this._Flash.OutletStreams.Add(this.PRODUCT.W);
                        }


                    }
                    else
                    {
                        // The two-phase case. For example, V=A, W=C has two outlets and a vapour
                        // product, so it lands here, and with no L the water product C becomes the
                        // liquid outlet.
                        _Flash.SeparatorType = H.HYSYSSeparatorType.TwoPhase;
                        _Flash.VapourOutletStream = this.PRODUCT.V;
                        _Flash.LiquidOutletStream = this.PRODUCT.L;
                        if (string.IsNullOrEmpty(this.PRODUCT.L) && !string.IsNullOrEmpty(this.PRODUCT.W))
                        {
                            _Flash.LiquidOutletStream = this.PRODUCT.W;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures only set bMappingError; Convert2HYSYSObj reports it in its finally
                // block.
                this.bMappingError = true;
            }
        }

        /// <summary>
        /// 设置Flash的温度和压力
        /// </summary>
        private void SetTempAndPres()
        {
            if (_Flash == null)
            {
                return;
            }
            try
            {
                // Only one condition is applied, in this priority: DEW, DEWHC, DEWWATER,
                // UPPERDEWPOINT, BUBBLE, ISENTROPIC, ADIABATIC (only when IsAdiabatic), then
                // ISOTHERMAL. Any others given are ignored. Each value goes through
                // UnitConverter.GetHysysValue into HYSYS units.
                if (this.DEW != null)
                {
                    _Flash.IsDew = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.DEW.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.DEW.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.DEW.DP);
                }
                else if (this.DEWHC != null)
                {
                    _Flash.IsDew = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.DEWHC.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.DEWHC.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.DEWHC.DP);
                }
                else if (this.DEWWATER != null)
                {
                    _Flash.IsDew = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.DEWWATER.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.DEWWATER.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.DEWWATER.DP);
                }
                else if (this.UPPERDEWPOINT != null)
                {
                    // An upper dew point sets only the temperature and does not touch pressure or
                    // pressure drop.
                    _Flash.IsDew = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.UPPERDEWPOINT.TEMP);
                }
                else if (this.BUBBLE != null)
                {
                    _Flash.IsBubble = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.BUBBLE.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.BUBBLE.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.BUBBLE.DP);
                }
                else if (this.ISENTROPIC != null)
                {
                    // Isentropic input sets no values. The note is recorded both on the separator
                    // and for a possible replacement.
                    var tmpNote = CUnitOperation.P2Head_Flash + this.UID
                        + @" ISENTROPIC " + P2Globalization.GetString("WasNotConverted");
                    _Flash.ConvertNotes.Add(tmpNote);
                    _RecordedConvertedNotes.Add(tmpNote);
                }
                else if (this.ADIABATIC != null && this.ADIABATIC.IsAdiabatic)
                {
                    // IsAdiabatic, together with Duty, later decides whether
                    // SelectEquipmentForReplace builds a valve or a heater.
                    _Flash.IsAdiabatic = true;
                    // A DUTY define with no second reference anywhere in the list makes Duty
                    // null, which SelectEquipmentForReplace then treats as zero duty and turns
                    // into a valve. Otherwise the ADIABATIC duty is used.
                    if (GlobalDefine != null && GlobalDefine.Count > 0)
                    {
                        foreach (DEFINE define in GlobalDefine)
                        {
                            if (define.MainProperty.StartsWith(CUnitOperation.DUTY) && string.IsNullOrEmpty(define.SecondRefID))
                            {
                                _Flash.Duty = null;
                                break;
                            }
                            else
                            {
                                _Flash.Duty = UnitConverter.GetHysysValue(UnitClassEnum.Duty, this.ADIABATIC.DUTY);
                            }
                        }
                    }
                    else
                        _Flash.Duty = UnitConverter.GetHysysValue(UnitClassEnum.Duty, this.ADIABATIC.DUTY);
                    // Temperature and pressures are copied for an adiabatic flash too. A replacing
                    // valve uses the outlet pressure first and the temperature only when no outlet
                    // pressure is set.
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.ADIABATIC.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.ADIABATIC.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.ADIABATIC.DP);
                }
                else if (this.ISOTHERMAL != null)
                {
                    // Reached only when none of the conditions above is present.
                    _Flash.IsIsothermal = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.ISOTHERMAL.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.ISOTHERMAL.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.ISOTHERMAL.DP);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure leaves the separator with the values assigned before it and sets
                // bMappingError.
                this.bMappingError = true;
            }
        }

        /// <summary>
        /// 设置Flash的温度和压力
        /// </summary>
        private void SetSpec()
        {
            try
            {
                // Runs after SetTempAndPres, so a TPSPEC overrides the chosen condition's
                // temperature, pressure and pressure drop and also marks the separator HasSpec.
                if (TPSPEC != null)
                {
                    _Flash.HasSpec = true;
                    _Flash.OutLetStreamTemp = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, this.TPSPEC.TEMP);
                    _Flash.OutletStreamPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, this.TPSPEC.PRESSURE);
                    _Flash.InletDeltaPressure = UnitConverter.GetHysysValue(UnitClassEnum.DeltaPressure, this.TPSPEC.DP);
                }
            }
            catch (System.Exception ex)
            {
                this.bMappingError = true;
            }
        }

        /// <summary>
        /// 设置夹带
        /// </summary>
        private void SetEntrainment()
        {
            // With no ENTRAINMENT lines, the separator's Entrainments is never touched.
            if (ENTRAINMENTs == null)
                return;
            try
            {
                foreach (Entrainment entrainnmrnt in ENTRAINMENTs)
                {
                    // The separator's entrainment list is created on first use, so it stays null
                    // when nothing was parsed.
                    if (_Flash.Entrainments == null)
                    {
                        _Flash.Entrainments = new List<H.HYSYSSeparator.HYSYSEntrainment>();
                    }
                    H.HYSYSSeparator.HYSYSEntrainment tmpEntrainment = new H.HYSYSSeparator.HYSYSEntrainment();
                    tmpEntrainment.FROM = entrainnmrnt.FROM;
                    tmpEntrainment.TO = entrainnmrnt.TO;
                    tmpEntrainment.FRACTION = entrainnmrnt.FRACTION;
                    // PERCENT wins over FRACTION when both are given; for example, PERCENT=25
                    // replaces any FRACTION with 0.25.
                    if (entrainnmrnt.HasSetPERCENT)
                    {
                        tmpEntrainment.FRACTION = entrainnmrnt.PERCENT / 100.0d;
                    }
                    // RATE is optional and is converted using its own value, unit and type.
                    if (entrainnmrnt.RATE != null)
                        tmpEntrainment.RATE = UnitConverter.GetHysysValue(UnitClassEnum.FlowRate, entrainnmrnt.RATE.Value, entrainnmrnt.RATE.Unit, entrainnmrnt.RATE.Type);
                    _Flash.Entrainments.Add(tmpEntrainment);
                }
            }
            catch (Exception e)
            {
                // One bad entry stops the loop, keeps the entries already added and sets
                // bMappingError.
                this.bMappingError = true;
            }
        }

        /// <summary>
        /// 分离器的情况
        /// </summary>
        /// <param name="logicFlash"></param>
        /// <param name="hysysObjects"></param>
        private void SelectEquipmentForReplace(H.HYSYSSeparator logicFlash, ref List<H.HYSYSBaseObject> hysysObjects)
        {
            if (logicFlash == null)
                return;
            // The separator is replaced only when one product key was given, or two keys where one
            // is the solid S, which leaves one real outlet; with more products it is kept. For
            // example, PRODUCT V=A with ISOTHERMAL gives a heater. PRODUCT L=B with ADIABATIC and
            // a DUTY define that has no second reference gives a valve.
            if (this.PRODUCT.AddedPropertyList.Count == 1 ||
                (this.PRODUCT.AddedPropertyList.Count == 2 && !string.IsNullOrEmpty(this.PRODUCT.S)))
            {
                // Assigning a new list through ref replaces _HysysObjects itself. This drops the
                // separator, the streams it created and any product mixer.
                hysysObjects = new List<H.HYSYSBaseObject>();
                if (logicFlash != null)
                {
                    // Only an adiabatic flash with null or zero duty becomes a valve. An adiabatic
                    // flash with nonzero duty, and every other condition, becomes a heater.
                    if (logicFlash.IsAdiabatic)
                    {
                        if (logicFlash.Duty == null || logicFlash.Duty.Value == 0)
                        {
                            CreateValveToReplaceFlash(logicFlash, ref hysysObjects);
                            return;
                        }
                    }
                    CreateHeaterToReplaceFlash(logicFlash, ref hysysObjects);
                }
            }
        }

        /// <summary>
        /// 创建一个加热器替换闪蒸器
        /// </summary>
        /// <param name="logicFlash"></param>
        /// <param name="hysysObjects"></param>
        private void CreateHeaterToReplaceFlash(H.HYSYSSeparator logicFlash, ref List<H.HYSYSBaseObject> hysysObjects)
        {
            // The heater keeps the flash's UID and copies its fluid package from the separator.
            H.HYSYSHeatExchanger exchanger = new H.HYSYSHeatExchanger();
            // Clearing through the ref list empties _HysysObjects, so the heater is the first
            // object returned.
            hysysObjects.Clear();
            hysysObjects.Add(exchanger);

            exchanger.UID = this.UID;
            exchanger.ExchangerType = H.HysysHeatExchangerType.Heater;
            exchanger.FluidPackage = logicFlash.FluidPackage;
            if (this.FEED != null)
            {
                for (int i = 0; i < this.FEED.Count; i++)
                {
                    exchanger.InletStreams.Add(this.FEED[i]);
                }
            }
            if (this.PRODUCT.AddedPropertyList.Count == 1)
            {
                foreach (var item in this.PRODUCT.AddedPropertyList)
                {
                    exchanger.OutletStreams.Add(this.PRODUCT.GetProperty(item).ToString());
                }
            }
            else if (this.PRODUCT.AddedPropertyList.Count == 2 && !string.IsNullOrEmpty(this.PRODUCT.S))
            {
                // With a solid product, the loop skips the S key and takes the first remaining
                // product, so the heater gets one outlet.
                foreach (var item in this.PRODUCT.AddedPropertyList)
                {
                    if (item == "S")
                    {
                        continue;
                    }
                    else
                    {
                        exchanger.OutletStreams.Add(this.PRODUCT.GetProperty(item).ToString());
                        break;
                    }
                }
            }
            // Outlet temperature takes precedence over duty; the duty is passed only when no
            // temperature was set.
            if (logicFlash.OutLetStreamTemp != null)
            {
                exchanger.ColdSideOutletTemperature = logicFlash.OutLetStreamTemp;
            }
            else if (logicFlash.Duty != null)
            {
                exchanger.Duty = logicFlash.Duty;
            }
            // CLFRAC is set to 1 for a bubble-point flash and to 0 for a dew-point flash, and is
            // not assigned for any other condition.
            if (_Flash.IsBubble)
            {
                exchanger.CLFRAC = new DoubleValue(string.Empty, 1);
            }
            else if (_Flash.IsDew)
            {
                exchanger.CLFRAC = new DoubleValue(string.Empty, 0);
            }

            // The pressure is chosen as outlet pressure first, else the separator's pressure drop,
            // else a zero pressure drop.
            if (logicFlash.OutletStreamPressure != null)
            {
                exchanger.ColdSideOutletPressure = logicFlash.OutletStreamPressure;
            }
            else if (logicFlash.InletDeltaPressure != null)
            {
                exchanger.ColdSideDeltaPressure = logicFlash.InletDeltaPressure;
            }
            else
            {
                exchanger.ColdSideDeltaPressure = new DoubleValue(string.Empty, 0);
            }

            exchanger.LoadStreams();

            exchanger.ConvertNotes.Add(string.Format(P2Globalization.GetString("Flash_Heater"), this.UID));
            exchanger.ConvertNotes.Add(this.P2Paragraphy);
            // With more than one feed, HYSYSObjectHelper.HandleMultipleFeedToMixer builds a mixer
            // for them. The mixer goes into _HysysObjects, the same list as hysysObjects here,
            // after the heater.
            if (exchanger.InletStreams != null && exchanger.InletStreams.Count > 1)
            {
                var mixer0 = HYSYSObjectHelper.HandleMultipleFeedToMixer(exchanger);
                mixer0.FluidPackage = this.METHOD;
                _HysysObjects.Add(mixer0);
                mixer0.SetCreateStreams(_HysysObjects);
            }
            // Notes recorded while the separator was built are carried over, since the separator
            // itself is no longer returned.
            exchanger.ConvertNotes.AddRange(_RecordedConvertedNotes);
            exchanger.SetCreateStreams(_HysysObjects);
            
            // The cold-side inlets are rebuilt from InletStreams as it stands after the mixer
            // step.
            exchanger.ColdSideInletStreams.Clear();
            exchanger.ColdSideInletStreams.AddRange(exchanger.InletStreams);
            // The controller spec is applied after the settings above, so a TEMP or PRESSURE spec
            // overwrites the outlet temperature or pressure chosen there.
            SetSpec(logicFlash, exchanger);
            exchanger.GlobalDefine = this._Flash.GlobalDefine;
        }

        /// <summary>
        /// 创建一个阀替换闪蒸器
        /// </summary>
        /// <param name="logicFlash"></param>
        /// <param name="hysysObjects"></param>
        private void CreateValveToReplaceFlash(H.HYSYSSeparator logicFlash, ref List<H.HYSYSBaseObject> hysysObjects)
        {
            // Follows the same steps as the heater replacement, except that a valve takes only one
            // pressure or temperature setting and no duty.
            H.HYSYSValve valve = new H.HYSYSValve();
            hysysObjects.Clear();
            hysysObjects.Add(valve);
            valve.UID = this.UID;
            if (this.FEED != null)
            {
                for (int i = 0; i < this.FEED.Count; i++)
                {
                    valve.InletStreams.Add(this.FEED[i]);
                }
            }
            if (this.PRODUCT.AddedPropertyList.Count == 1)
            {
                foreach (var item in this.PRODUCT.AddedPropertyList)
                {
                    valve.OutletStreams.Add(this.PRODUCT.GetProperty(item).ToString());
                }
            }
            else if (this.PRODUCT.AddedPropertyList.Count == 2 && !string.IsNullOrEmpty(this.PRODUCT.S))
            {
                // With a solid product, the S key is skipped and only the first other product
                // becomes the valve's outlet.
                foreach (var item in this.PRODUCT.AddedPropertyList)
                {
                    if (item == "S")
                    {
                        continue;
                    }
                    else
                    {
                        valve.OutletStreams.Add(this.PRODUCT.GetProperty(item).ToString());
                        break;
                    }
                }
            }
            valve.ConvertNotes.Add(string.Format(P2Globalization.GetString("Flash_Valve"), this.UID));
            valve.ConvertNotes.Add(this.P2Paragraphy);
            // Multiple feeds get a mixer added to _HysysObjects, the same list the valve was put
            // into.
            if (valve.InletStreams != null && valve.InletStreams.Count > 1)
            {
                var mixer0 = HYSYSObjectHelper.HandleMultipleFeedToMixer(valve);
                mixer0.FluidPackage = this.METHOD;
                _HysysObjects.Add(mixer0);
                mixer0.SetCreateStreams(_HysysObjects);
            }
            // The valve's setting is chosen as outlet pressure, else outlet temperature, else
            // pressure drop, else a zero pressure drop; only the first available one is set.
            if (logicFlash.OutletStreamPressure != null)
            {
                valve.ATTACHED_PRESSURE = logicFlash.OutletStreamPressure;
            }
            else if (logicFlash.OutLetStreamTemp != null)
            {
                valve.ATTACHED_Temperature = logicFlash.OutLetStreamTemp;
            }
            else if (logicFlash.InletDeltaPressure != null)
            {
                valve.ATTACHED_PRESSUREDROP = logicFlash.InletDeltaPressure;
            }
            else
            {
                valve.ATTACHED_PRESSUREDROP = new DoubleValue(string.Empty, 0);
            }
            valve.ConvertNotes.AddRange(_RecordedConvertedNotes);
            // A PRESSURE controller spec overwrites ATTACHED_PRESSURE here, while a TEMP spec has
            // no effect on a valve.
            SetSpec(logicFlash, valve);
            valve.FluidPackage = logicFlash.FluidPackage;
            valve.SetCreateStreams(_HysysObjects);
            valve.GlobalDefine = this._Flash.GlobalDefine;
        }

        private void SetSpec(H.HYSYSSeparator logicFlash, H.HYSYSUnitOperationBase hyObj)
        {
            H.HYSYSValve valve = null;
            H.HYSYSHeatExchanger exchange = null;
            // The type test is an exact match, so only a HYSYSValve or HYSYSHeatExchanger itself
            // gets its settings changed; any other type only receives notes.
            if (hyObj.GetType() == typeof(H.HYSYSValve))
            {
                valve = hyObj as H.HYSYSValve;
            }
            else if (hyObj.GetType() == typeof(H.HYSYSHeatExchanger))
            {
                exchange = hyObj as H.HYSYSHeatExchanger;
            }
            // Acts only on a CONTROLLER specification with a primary ID; anything else leaves
            // hyObj untouched.
            if (logicFlash.SPEC != null && !string.IsNullOrEmpty(logicFlash.SPEC.PrimaryID) && logicFlash.SPEC.SpecType == SpecificationType.CONTROLLER)
            {
                Specification lgSpec = logicFlash.SPEC;
                string flowbasis = "M";
                string unit = string.Empty;
                double value = -1;
                // Only an equality spec is mapped; any other operator adds a note and stops here.
                if (lgSpec.Operator != Specification.OperatorType.EQUAL)
                {
                    hyObj.ConvertNotes.Add("Global specification \"" + lgSpec.P2SpecExpression + "\"  was not converted");
                    return;
                }
                ParseUtilty.GetFlowbasisAndUnit(lgSpec.PrimaryPropertyName, ref flowbasis, ref unit, ref value);

                // The branches test the upper-cased, trimmed primary property name by prefix and
                // stop at the first match. Most of them only add a not-converted note; only TEMP
                // and PRESSURE change the equipment.
                if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE) && lgSpec.PrimaryPropertyName.ToUpper().IndexOf("COMP") == -1)
                {
                    hyObj.ConvertNotes.Add("SPEC " + lgSpec.P2SpecExpression + "\"  was not converted");
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RATE) && lgSpec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.FRACTION) && lgSpec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PERCENT) && lgSpec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PPM) && lgSpec.PrimaryPropertyName.ToUpper().IndexOf("COMP") > -1)
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.GRAINS))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TEMP))
                {
                    // TEMP affects only a heater, where it sets the cold-side outlet temperature.
                    if (exchange != null)
                    {
                        exchange.ColdSideOutletTemperature = UnitConverter.GetHysysValue(UnitClassEnum.Temperature, lgSpec.Value);
                    }
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.PRESSURE))
                {
                    if (exchange != null)
                    {
                        exchange.ColdSideOutletPressure = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, lgSpec.Value);
                        // The pressure drop is cleared so that the spec's outlet pressure is the
                        // only pressure left on the heater.
                        exchange.ColdSideDeltaPressure = null;
                    }
                    else if (valve != null)
                    {
                        valve.ATTACHED_PRESSURE = UnitConverter.GetHysysValue(UnitClassEnum.Pressure, lgSpec.Value);
                    }
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MOISTURE))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.LFACT))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.VFRAC))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.WFRAC))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MW))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SPGR))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.API))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.DENSITY))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.MOLVOL))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.HOTVOL))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.ENTHALPY))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TBP))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.D86))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.D1160))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.RVP))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.TVP))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.VISCOSITY))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.CONDUCTIVITY))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SURFACE))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
                else if (lgSpec.PrimaryPropertyName.ToUpper().Trim().StartsWith(CStream.SPROPERTY))
                {
                    hyObj.ConvertNotes.Add(string.Format(P2Globalization.GetString("LSNotConvert"), lgSpec.P2SpecExpression, logicFlash.UID));
                }
            }
        }
        #region struct
        /// <summary>
        /// Parses ISOTHERMAL text into temperature, pressure and pressure drop. Unlike
        /// FlashUnitValues, its DP has no default and stays null when absent. A failure in any
        /// piece sets the shared static _ParsingError and skips only that piece.
        /// </summary>
        public class Isothermal
        {
            public DoubleValue TEMP { get; set; }

            public DoubleValue PRESSURE { get; set; }

            public DoubleValue DP { get; set; }

            public Isothermal(string sSource)
            {
                // The text is upper-cased before splitting, so the keyword tests below compare
                // upper-case text.
                var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.TEMPERATURE, CUnitOperation.PRESSURE, CUnitOperation.DLTAPRESSURE }, sSource.ToUpper());
                List<string> strProperties = new List<string>();
                foreach (var it in Dics)
                {
                    strProperties.Add(it.Content);
                }

                if (strProperties != null && strProperties.Count > 0)
                {
                    foreach (var str in strProperties.ToArray())
                    {
                        try
                        {
                            if (str.StartsWith(CUnitOperation.TEMPERATURE))
                            {
                                this.TEMP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PRESSURE))
                            {
                                this.PRESSURE = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.DLTAPRESSURE))
                            {
                                this.DP = ParseUtilty.GetDoubleValue(str);
                            }
                        }
                        catch (Exception)
                        {
                            _ParsingError = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extends FlashUnitValues with a duty. The parameterless base constructor runs first, so
        /// DP starts at zero here too.
        /// </summary>
        public class Adiabatic : FlashUnitValues
        {
            public bool IsAdiabatic { get; set; }

            public DoubleValue DUTY
            {
                get { return _DUTY; }
                set { _DUTY = value; }
            }
            /// <summary>
            /// DUTY starts as a zero value and keeps it unless a DUTY piece containing '=' is
            /// parsed.
            /// </summary>
            private DoubleValue _DUTY = new DoubleValue(string.Empty, 0);

            public Adiabatic(string strSource)
            {
                // Set to true by every construction; SetTempAndPres applies an ADIABATIC condition
                // only while this is true.
                this.IsAdiabatic = true;
                var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.TEMPERATURE, CUnitOperation.PRESSURE, CUnitOperation.DLTAPRESSURE, CUnitOperation.PESTIMATE, CUnitOperation.TESTIMATE, CUnitOperation.DUTY }, strSource.ToUpper());
                List<string> strProperties = new List<string>();
                foreach (var it in Dics)
                {
                    strProperties.Add(it.Content);
                }
                if (strProperties != null && strProperties.Count > 0)
                {
                    foreach (var str in strProperties.ToArray())
                    {
                        try
                        {
                            if (str.StartsWith(CUnitOperation.TEMPERATURE))
                            {
                                this.TEMP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PRESSURE))
                            {
                                this.PRESSURE = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.DLTAPRESSURE))
                            {
                                this.DP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PESTIMATE))
                            {
                                this.PEST = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.TESTIMATE))
                            {
                                this.TEST = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.DUTY) && str.Contains('='))
                            {
                                this.DUTY = ParseUtilty.GetDoubleValue(str);
                            }
                        }
                        catch (Exception)
                        {
                            _ParsingError = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The shared value holder for DEW, DEWHC, DEWWATER, BUBBLE, ISENTROPIC and TPSPEC lines
        /// and the base of Adiabatic. It parses with the same split-then-prefix pattern as
        /// Isothermal, and a failed piece sets _ParsingError.
        /// </summary>
        public class FlashUnitValues
        {
            public DoubleValue TEMP { get; set; }

            public DoubleValue PEST { get; set; }

            public DoubleValue PRESSURE { get; set; }

            public DoubleValue TEST { get; set; }

            public DoubleValue DP
            {
                get { return _DP; }
                set { _DP = value; }
            }
            /// <summary>
            /// DP defaults to a zero value, so a condition given without a pressure drop carries a
            /// zero drop into conversion.
            /// </summary>
            private DoubleValue _DP = new DoubleValue(string.Empty, 0);

            /// <summary>
            /// Used by Adiabatic, which does its own parsing.
            /// </summary>
            public FlashUnitValues()
            {

            }

            public FlashUnitValues(string sSource)
            {
                // Splits upper-cased text at the temperature, pressure, pressure-drop and two
                // estimate keywords.
                var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.TEMPERATURE, CUnitOperation.PRESSURE, CUnitOperation.DLTAPRESSURE, CUnitOperation.PESTIMATE, CUnitOperation.TESTIMATE }, sSource.ToUpper());
                List<string> strProperties = new List<string>();
                foreach (var it in Dics)
                {
                    strProperties.Add(it.Content);
                }
                if (strProperties != null && strProperties.Count > 0)
                {
                    foreach (var str in strProperties.ToArray())
                    {
                        try
                        {
                            if (str.StartsWith(CUnitOperation.TEMPERATURE))
                            {
                                this.TEMP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PRESSURE))
                            {
                                this.PRESSURE = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.DLTAPRESSURE))
                            {
                                this.DP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PESTIMATE))
                            {
                                this.PEST = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.TESTIMATE))
                            {
                                this.TEST = ParseUtilty.GetDoubleValue(str);
                            }
                        }
                        catch (Exception)
                        {
                            _ParsingError = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses an UPPERDEWPOINT line into a temperature and a pressure estimate. Conversion
        /// reads only the temperature.
        /// </summary>
        public class UpperDewPoint
        {
            public DoubleValue TEMP { get; set; }

            public DoubleValue PEST { get; set; }

            public UpperDewPoint(string sSource)
            {
                var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.TEMPERATURE, CUnitOperation.PESTIMATE }, sSource.ToUpper());
                List<string> strProperties = new List<string>();
                foreach (var it in Dics)
                {
                    strProperties.Add(it.Content);
                }
                if (strProperties != null && strProperties.Count > 0)
                {
                    foreach (var str in strProperties.ToArray())
                    {
                        try
                        {
                            if (str.StartsWith(CUnitOperation.TEMPERATURE))
                            {
                                this.TEMP = ParseUtilty.GetDoubleValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.PESTIMATE))
                            {
                                this.PEST = ParseUtilty.GetDoubleValue(str);
                            }
                        }
                        catch (Exception)
                        {
                            _ParsingError = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A plain holder for a flash spec, with no parsing logic of its own.
        /// </summary>
        public class FlashSpec
        {
            public SpecStream STREAM { get; set; }

            public bool DRY { get; set; }

            public SpecOperations OperParameters { get; set; }

            public double VALUE { get; set; }

            public double ATOL { get; set; }

            public double RTOL { get; set; }

            public FlashSpec()
            {

            }
        }

        public class SpecStream
        {
            public string StreamName { get; set; }

            public TypeUnitValue Property1 { get; set; }

            public SpecStream()
            {

            }
        }

        public class SpecOperations
        {
            public string Operator { get; set; }

            public string Reference { get; set; }

            public TypeUnitValue Property2 { get; set; }

            public SpecOperations()
            {

            }
        }

        /// <summary>
        /// Parses one ENTRAINMENT line. Setting PERCENT also sets HasSetPERCENT, which makes
        /// SetEntrainment prefer it over FRACTION.
        /// </summary>
        public class Entrainment
        {
            public string FROM { get; set; }
            /// <summary>
            /// 如果等于“V”,两相；如果等于“L”三相
            /// </summary>
            public string TO { get; set; }

            public double FRACTION { get; set; }

            public double PERCENT { get; set; }

            public bool HasSetPERCENT { get; set; }

            public TypeUnitValue RATE { get; set; }

            public Entrainment(string sSource)
            {
                // Splits at FROM, TO, FRACTION, PERCENT and RATE after upper-casing, so FROM and
                // TO are read from upper-cased text.
                var Dics = ParseUtilty.GetPropertySplit(new List<string> { CUnitOperation.FROM, CUnitOperation.TO, CUnitOperation.FRACTION, CUnitOperation.PERCENT, CUnitOperation.RATE }, sSource.ToUpper());
                List<string> strProperties = new List<string>();
                foreach (var it in Dics)
                {
                    strProperties.Add(it.Content);
                }

                if (strProperties != null && strProperties.Count > 0)
                {
                    foreach (var str in strProperties.ToArray())
                    {
                        try
                        {
                            if (str.StartsWith(CUnitOperation.FROM))
                            {
                                this.FROM = ParseUtilty.GetStringValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.TO))
                            {
                                this.TO = ParseUtilty.GetStringValue(str);
                            }
                            else if (str.StartsWith(CUnitOperation.FRACTION))
                            {
                                // Any exception while reading the number is caught below and sets
                                // the shared _ParsingError, leaving FRACTION at 0.
                                this.FRACTION = ParseUtilty.GetDoubleValue(str).Value;
                            }
                            else if (str.StartsWith(CUnitOperation.PERCENT))
                            {
                                this.PERCENT = ParseUtilty.GetDoubleValue(str).Value;
                                // Only a successful read sets the flag, so a failed PERCENT piece
                                // leaves FRACTION in use.
                                this.HasSetPERCENT = true;
                            }
                            else if (str.StartsWith(CUnitOperation.RATE))
                            {
                                // RATE keeps its value, unit and type together for the later
                                // flow-rate conversion.
                                this.RATE = ParseUtilty.GetTypeUnitValue(str);
                            }
                        }
                        catch (Exception)
                        {
                            _ParsingError = true;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
