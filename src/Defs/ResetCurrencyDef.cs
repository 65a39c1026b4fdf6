using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class ResetCurrencyDef
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public bool IsPermanent { get; private set; }
        public int BoxGraphicID { get; private set; }
        public int OutlinedGraphicID { get; private set; }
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
