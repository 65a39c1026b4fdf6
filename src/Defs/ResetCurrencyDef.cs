using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class ResetCurrencyDef
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsPermanent { get; set; }
        public int BoxGraphicID { get; set; }
        public int OutlinedGraphicID { get; set; }
        public double CurrentAmount { get; set; }
        public double AmountSpent { get; set; }
        public ConvertData GetMostRecentConvertData() { throw new NotImplementedException(); }
        public double GetTimeUntilCanConvert() { throw new NotImplementedException(); }
        public double GetTimeUntilForceConvert() { throw new NotImplementedException(); }
        public double GetConversionMultiplier() { throw new NotImplementedException(); }
        public double GetConversionAmount(int toCurrencyID) { throw new NotImplementedException(); }
        public double GetAmountFromReset() { throw new NotImplementedException(); }
        public IEnumerable<int> GetAllConvertToCurrencies() { throw new NotImplementedException(); }

        public class ConvertData
        {
            public long Time;
            public double Converted;
            public double Earned;
            public int ResetCurrencyID;
        }
    }
}
