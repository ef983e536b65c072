using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using DataNetBase.Devices;
using System.Windows.Forms;

namespace DataNetBase
{
    /// <summary>
    /// Static members are shared by every caller, so the counters, the error lists and the event
    /// accumulate across all conversions in the process.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Serializable()]
    internal sealed class Conversion

    {
        public static List<String> Errors = new List<string>();
        public static List<String> Warnings = new List<string>();
        /// <summary>
        /// A candidate name must score strictly above this to be considered at all.
        /// </summary>
        private const float Threshold = 0.7f;
        /// <summary>
        /// A target field scoring at or above this ends the field search and skips the property
        /// search.
        /// </summary>
        private const float SafeThreshold = 0.9f;
        public static event ClassConversionDelegate ClassConversionEvent;
        /// <summary>
        /// Instance members of any visibility are matched, so private backing fields of the target
        /// can be written directly.
        /// </summary>
        private static readonly BindingFlags Bindings = BindingFlags.NonPublic | BindingFlags.Public |
                        BindingFlags.Instance;
        /// <summary>
        /// Accented lowercase letters are mapped to their plain letters so that names differing
        /// only by accent can still match.
        /// </summary>
        private static readonly Dictionary<String, String> Translations = new Dictionary<string, string>();
        /// <summary>
        /// Holds the uppercase letters 'A' to 'Z'; the size of 26 must match the loop in the static
        /// constructor.
        /// </summary>
        private static readonly char[] Separators = new char[26];
        private static readonly Object FromLock = new Object();
        private static readonly Object FindLock = new Object();
        private static int _TotalCount = 0;
        private static int _Successes = 0;

        public static int TotalCount
        {
            get { return Conversion._TotalCount; }
            set { Conversion._TotalCount = value; }
        }

        public static int SuccessfulCount
        {
            get { return Conversion._Successes; }
            set { Conversion._Successes = value; }
        }

        /// <summary>
        /// The translation keys must stay unique, because Dictionary.Add throws on a duplicate and
        /// the type would then fail to initialize.
        /// </summary>
        static Conversion()
        {
            FromLock = new Object();
            FindLock = new Object();
            DataNetBase.Conversion.Translations.Add("â", "a");
            DataNetBase.Conversion.Translations.Add("á", "a");
            DataNetBase.Conversion.Translations.Add("à", "a");
            DataNetBase.Conversion.Translations.Add("ã", "a");
            DataNetBase.Conversion.Translations.Add("ä", "a");
            DataNetBase.Conversion.Translations.Add("ç", "c");
            DataNetBase.Conversion.Translations.Add("ê", "e");
            DataNetBase.Conversion.Translations.Add("é", "e");
            DataNetBase.Conversion.Translations.Add("è", "e");
            DataNetBase.Conversion.Translations.Add("ë", "e");
            int x = 0;
            // Codes 65 to 90 are 'A' to 'Z', which fills all 26 slots of Separators.
            for (int i = 65; i < 91; i++)
            {
                DataNetBase.Conversion.Separators[x++] = ((char)i);
            }
        }

        /// <summary>
        /// The argument must be a ClassConversionDelegate; any other delegate type makes the cast
        /// fail, and the failure is rethrown with a "Subscribe: " prefix.
        /// </summary>
        public static void Subscribe(Delegate DelegateFunction)
        {
            lock (typeof(Conversion))
            {
                try
                {
                    ClassConversionEvent += new ClassConversionDelegate((ClassConversionDelegate)DelegateFunction);
                }
                catch (Exception exc)
                {
                    throw new Exception("Subscribe: " + exc.Message);
                }

            }
        }
        /// <summary>
        /// Method that will perform the conversion from a source object to any other object
        /// </summary>
        /// <typeparam name="T">The object to The generic type of the class that we want to convert to</typeparam>
        /// <param name="Source">The object to convert</param>
        /// <returns>The converted obkect</returns>
        public T From<T>(object Source) where T : new()
        {
            //Create a new object to save the returned converted version of the object
            T Converted = new T();
            //Call the method that will convert the object

            From<T>(Source, ref Converted);

            //Return the converted object
            return Converted;
        }

        /// <summary>
        /// A method that tries to convert the object Source to a target object
        /// </summary>
        /// <typeparam name="T">The type to convert to</typeparam>
        /// <param name="Source">The converted object</param>
        /// <param name="Target">The object to be filled, with its original content</param>
        public void From<T>(object Source, ref T Target) where T : new()
        {
            // FromLock serializes calls to From, but ConvertFields and Find use FindLock, so those
            // can still run alongside From.
            lock (FromLock)
            {
                try
                {
                    //Create a FieldInfo array of the fields of the source object                
                    FieldInfo[] SourceFields = Source.GetType().GetFields(Bindings);
                    // Fields marked NonSerialized are skipped and are not counted in TotalCount.
                    foreach (FieldInfo SrcField in SourceFields)
                    {
                        //Check if the field is Serializable, and try to match it
                        //with all the members of the target object
                        if (!SrcField.IsNotSerialized)
                            try
                            {
                                // TotalCount is raised before the attempt and SuccessfulCount only
                                // after it, so their difference is the number of failed fields.
                                Conversion.TotalCount++;
                                FindBestMatch(SrcField, Source, ref Target);
                                Conversion.SuccessfulCount++;
                            }
                            catch (Exception Exc)
                            {
                                // Each subscriber gets a boxed copy of the target so it can
                                // replace it, and the result is cast back to T after every call; a
                                // subscriber that stores another type makes that cast throw, and
                                // the outer catch then logs it.
                                if (ClassConversionEvent != null)
                                    foreach (ClassConversionDelegate ConversionEvent in ClassConversionEvent.GetInvocationList())
                                    {
                                        object tmp = Target;
                                        ConversionEvent(SrcField, Source, ref tmp, SrcField.DeclaringType, this);
                                        Target = (T)tmp;
                                    }
                                GenericDevice.WriteToLog("From: " + Exc.Message);
                            }

                    }
                }
                catch (Exception Exc)
                {
                    // A failure outside the per-field handling, such as a null Source, is only
                    // logged, so From returns with Target partly filled.
                    GenericDevice.WriteToLog("From: " + Exc.Message);
                }
            }

        }

        /// <summary>
        /// Converts/Sets all the fields within the object Source to the best match

        /// in the target object - usefull for optinal properties and subcomponents
        /// </summary>
        /// <param name="SrcField"></param>
        /// <param name="Source"></param>
        /// <param name="Target"></param>
        public bool Find<T>(FieldInfo SrcField, object Source, ref T Target)
        {
            // Unlike ConvertFields, a failure here goes to Warnings rather than Errors and does
            // not raise TotalCount.
            lock (FindLock)
            {
                if (!SrcField.IsNotSerialized)
                    try
                    {
                        FindBestMatch(SrcField, Source, ref Target);
                        Conversion.SuccessfulCount++;
                        return true;
                    }
                    catch (Exception exc)
                    {
                        Warnings.Add(SrcField.Name + " on Conversions from " + Source.ToString());
                        GenericDevice.WriteToLog("ConvertFields: " + exc.Message);
                    }
                return false;
            }
        }



        /// <summary>
        /// Converts/Sets all the fields within the object Source to the best match

        /// in the target object - usefull for optinal properties and subcomponents
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Target"></param>
        public static void ConvertFields<T>(object Source, ref T Target) where T : new()
        {
            // Failed fields are recorded in Errors and the loop continues, so one bad field does
            // not stop the rest of the transfer.
            lock (FindLock)
            {
                //Create a FieldInfo array of the fields of the source object                
                FieldInfo[] Fields = Source.GetType().GetFields(Bindings);
                foreach (FieldInfo SrcField in Fields)
                {
                    //Check if the field is Serializable, and try to match it
                    //with all the members of the target object
                    if (!SrcField.IsNotSerialized)
                        try
                        {
                            Conversion.TotalCount++;
                            FindBestMatch(SrcField, Source, ref Target);
                            Conversion.SuccessfulCount++;
                        }
                        catch (Exception Exc)
                        {
                            Errors.Add(SrcField.Name + " on Conversions from " + Source.ToString());
                            GenericDevice.WriteToLog("ConvertFields: " + Exc.Message);
                        }
                }
            }
        }

        /// <summary>
        /// Gets a match percentage between two strings
        /// </summary>
        /// <param name="SourceStr">The String with FROM</param>
        /// <param name="TargetStr">The String with TO</param>
        /// <returns>A float between 0 and 1, where 1 is total match</returns>
        private static float GetMatchMark(String SourceStr, String TargetStr)
        {
            // The score is the Dice coefficient over name pieces: twice the number of matched
            // pieces divided by the total piece count.
            int NumOfMatches = 0;

            // Spaces are removed only from the target name, and accents are stripped from both
            // names.
            TargetStr = TargetStr.Replace(" ", ""); //Removes any spaces
            //Remove accents etc
            foreach (KeyValuePair<String, String> KeyValue in Translations)
            {
                SourceStr = SourceStr.Replace(KeyValue.Key, KeyValue.Value);
                TargetStr = TargetStr.Replace(KeyValue.Key, KeyValue.Value);
            }

            //Split at uppercases
            foreach (char caractere in Separators)
            {
                // Every uppercase letter gets an underscore before it, so "ItemName" becomes
                // "_Item_Name" on both sides.
                TargetStr = TargetStr.Replace(caractere.ToString(), "_" + caractere.ToString());
                SourceStr = SourceStr.Replace(caractere.ToString(), "_" + caractere.ToString());
            }

            // Pieces are split on ';' only, so for ordinary member names each side forms a single
            // piece.
            string[] TargetPieces = TargetStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string[] SourcePieces = SourceStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string str in SourcePieces)
                if (TargetPieces.Contains(str)
                || (Translations.ContainsKey(str)
                && TargetPieces.Contains(Translations[str])))
                    NumOfMatches++;

            // With one piece per side, identical names score 2/2 = 1 and differing names score 0/2
            // = 0; both sides are non-empty member names, so the divisor is never zero.
            return (NumOfMatches * 2f) / (TargetPieces.Length + SourcePieces.Length);
        }


        /// <summary>
        /// Determines the best matching field/property within the target object
        /// </summary>
        /// <typeparam name="T">The type of the target object</typeparam>
        /// <param name="SrcField">The Field of the source object to be matched</param>
        /// <param name="Source">The source object</param>
        /// <param name="Target">The target Object</param>
        private static void FindBestMatch<T>(FieldInfo SrcField, object Source, ref T Target)
        {
            // This lock on the type is also taken by Subscribe, so subscribing waits for any field
            // match in progress.
            lock (typeof(Conversion))
            {
                //Store the possible matches, and wait for the best one to arive
                FieldInfo Best = null;
                PropertyInfo Bestprop = null;
                float BestMatchMark = 0;
                float BestMatchMark2 = 0;
                FieldInfo[] TargetFields = Target.GetType().GetFields(Bindings);
                foreach (FieldInfo Fld in TargetFields)
                {
                    // Taking the maximum with the best mark so far means a new candidate replaces
                    // Best only when its score is strictly higher.
                    float MatchMark = Math.Max(GetMatchMark(SrcField.Name, Fld.Name), BestMatchMark);
                    if (MatchMark > BestMatchMark && MatchMark > Threshold)
                    {
                        Best = Fld;
                        BestMatchMark = MatchMark;
                        if (BestMatchMark >= SafeThreshold) break;
                    }
                }

                // Properties are searched only when no field reached SafeThreshold; otherwise
                // BestMatchMark2 stays 0 and the field wins.
                if (BestMatchMark < SafeThreshold)
                {
                    PropertyInfo[] TargetPoperties = Target.GetType().GetProperties(Bindings);
                    foreach (PropertyInfo Prop in TargetPoperties)
                    {
                        float MatchMark = Math.Max(GetMatchMark(SrcField.Name, Prop.Name), BestMatchMark2);
                        if (MatchMark > BestMatchMark2 && MatchMark > Threshold)
                        {
                            Bestprop = Prop;
                            BestMatchMark2 = MatchMark;
                        }
                    }
                }
                //Determine the best fit and set it to the target

                object Val = SrcField.GetValue(Source);
                Type DestinationObject = null;
                // A null source value leaves the target unchanged and counts as a success, even
                // when no candidate matched.
                if (Val != null)
                    if (BestMatchMark + BestMatchMark2 > 0f)
                    {
                        try
                        {

                            if (Best != null) DestinationObject = Best.FieldType;
                            else if (Bestprop != null) DestinationObject = Bestprop.PropertyType;

                            if (DestinationObject != null)
                            {
                                ApplyFixes(ref Val, DestinationObject);
                                // The field is written only when its score is strictly higher; on
                                // a tie the property is written.
                                if (BestMatchMark > BestMatchMark2)
                                    Best.SetValue(Target, Val);
                                else
                                    Bestprop.SetValue(Target, Val, null);
                            }
                        }
                        catch (Exception exc)
                        {
                            Console.Write(exc);
                            // Any failure while applying the value is rethrown with the field
                            // name, its type and the best score, so the caller counts it as a
                            // failure.
                            throw new Exception("FindBestMatch: Could not convert the field with the name \"" + SrcField.Name + "\" of type \"" + SrcField.FieldType.ToString() + "\" to " + Target.ToString() + " with " + Math.Max(BestMatchMark, BestMatchMark2));
                        }
                    }
                    else
                        throw new Exception("FindBestMatch: Could not find the field with the name \"" + SrcField.Name + "\" of type \"" + SrcField.FieldType.ToString() + "\" There where no candidates");
            }
        }

        /// <summary>
        /// Determines wether something is primitive
        /// </summary>
        /// <param name="Source">The object to become primitive</param>
        /// <returns>true if the object is or contains a primitive type</returns>
        private static bool IsPrimitive(object Source)
        {
            // Accepts a FieldInfo, a PropertyInfo or any value, and inspects the member type or
            // the runtime type of the value.
            Type DestinationType;
            if (Source is FieldInfo)
                DestinationType = (Source as FieldInfo).FieldType;
            else if (Source is PropertyInfo)
                DestinationType = (Source as PropertyInfo).PropertyType;
            else
                DestinationType = Source.GetType();

            // A List<> counts as primitive when its element type is primitive; this is checked by
            // comparing the type name "List`1".
            if (!IsPrimitive(DestinationType))
                if (DestinationType.Name == typeof(List<>).Name)
                    return IsPrimitive(DestinationType.GetGenericArguments()[0]);
                else
                    return false;
            return true;
        }

        /// <summary>
        /// Tells if a type is premitive or implements String meaning an additional exception
        /// </summary>
        /// <param name="type">The type to verify</param>
        /// <returns>true if the type is primitive or String</returns>
        private static bool IsPrimitive(Type type)
        {
            // Any value type, including enums and structs, counts as primitive here, as does
            // String.
            return (type.IsPrimitive
                || type.IsValueType
                || type.Name == typeof(String).Name);
        }

        /// <summary>
        /// Gets a value ready to be placed de target object from an original different object type
        /// </summary>
        /// <param name="Source">The object to convert</param>
        /// <param name="DestinationType">The type to convert to</param>
        private static void ApplyFixes(ref object Source, Type DestinationType)
        {
            // Values whose type already equals the destination type are assigned unchanged;
            // otherwise a list conversion is tried before a plain conversion.
            if (Source.GetType() != DestinationType)
                if (!FixForSList(ref Source, DestinationType))
                    FixForType(ref Source, DestinationType);
            //If any throws nothing changes
        }

        /// <summary>
        /// Try to convert/fix the type of the object Source to be inserted in the object of type T
        /// </summary>
        /// <param name="Source">The reference of the object to be affected</param>
        /// <param name="DestinationType">The type of the object where we will insert</param>
        /// <returns>true if could convert, and false if couldn't be converted</returns>
        private static bool FixForSList(ref object Source, Type DestinationType)
        {
            Type SourceType = Source.GetType();
            // Only lists whose element type is not primitive are rebuilt; all other values fall
            // through to FixForType.
            if (SourceType.Name == typeof(List<>).Name)
                if (!IsPrimitive(Source))
                {
                    // DestinationType must be generic, because its first type argument becomes the
                    // element type of the new SList.
                    DestinationType = DestinationType.GetGenericArguments()[0];

                    Type t = typeof(SList<>);
                    Type gen = t.MakeGenericType(new Type[] { DestinationType });
                    Type theListType = gen;
                    object FixedList = Activator.CreateInstance(theListType);

                    Type t1 = typeof(List<>);
                    Type gen1 = t1.MakeGenericType(new Type[] { Source.GetType().GetGenericArguments()[0] });
                    Type SourceListType = gen1;
                    object ObjectList = Activator.CreateInstance(SourceListType);
                    MethodInfo AddMethod = theListType.GetMethod("Add");
                    MethodInfo ReturnMethod = null;

                
                    // For GenericDevice elements the finished SList is converted back through its
                    // generic ToList before it is assigned.
                    if (DestinationType.IsSubclassOf(typeof(GenericDevice)))
                        ReturnMethod = theListType.GetMethod("ToList").MakeGenericMethod(new Type[] {DestinationType});
                
                    foreach (object obj in ((System.Collections.IEnumerable)Source))
                        try
                        {
                            // Each element is converted with Convert.ChangeType; the first element
                            // that fails abandons the whole list and leaves Source unchanged.
                            AddMethod.Invoke(FixedList, new object[] { Convert.ChangeType(obj, DestinationType) });
                        }
                        catch (Exception e)
                        {
                            Console.Write(e);
                            return false;
                        }
                    if (DestinationType.IsSubclassOf(typeof(GenericDevice)))
                        Source = ReturnMethod.Invoke(FixedList, new object[] { });
                    else
                        Source = FixedList;
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Try to convert/fix the type of the object Source to be inserted in the object of type T
        /// </summary>
        /// <param name="Source">The reference of the object to be affected</param>
        /// <param name="DestinationType">The type of the object where we will insert</param>
        /// <returns>true if could convert, and false if couldn't be converted</returns>
        private static bool FixForType(ref object Source, Type DestinationType)
        {
            try
            {
                // DynamicCast returns null on failure, which is turned into false here, so a
                // failed conversion leaves Source as it was.
                object obj = DynamicCast(Source, DestinationType);
                if (obj != null)
                {
                    Source = obj;
                    return true;
                }
                else
                    throw new Exception("Could not convert the primitive type - " + DestinationType.Name + " - to the requested type and no methods exist to do");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Cast by Convert.ChangeType
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="DestinationType"></param>
        /// <returns></returns>
        private static object DynamicCast(object Source, Type DestinationType)
        {
            try
            {
                // Convert.ChangeType handles IConvertible types; for anything else it throws, and
                // this method then returns null.
                return Convert.ChangeType(Source, DestinationType);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Try to convert/fix the type of the object Source to be inserted in the object of type T
        /// </summary>
        /// <param name="Source">The reference of the object to be affected</param>
        /// <param name="DestinationType">The type of the object where we will insert</param>
        /// <returns>true if could convert, and false if couldn't be converted</returns>
        private static bool FixForStruct(ref object Source, Type DestinationType)
        {
            //If the types doesn't match but the source type is primitive we can cast or use a method to fix the type
            return FixForType(ref Source, DestinationType);
        }
    }
}
