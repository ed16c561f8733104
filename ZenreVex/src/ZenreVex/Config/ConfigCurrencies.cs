/*
 * Holds the currency settings and a beta serial as lazily loaded, protobuf-serialized singletons
 * reached through I. ConfigCurrencies also keeps the static MainUnits in step with MainCurrency.
 * The static constructor computes it once, which loads the settings, and then recomputes it on
 * every SingletonChanged<ConfigCurrencies> event.
 */
using System;
using System.Runtime.CompilerServices;
using Common;
using Common.CompositeEvents;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ProtoContract]
    public class ConfigCurrencies : SingleFileObject<ConfigCurrencies>, IHasDefault<ConfigCurrencies>
    {
        private static ConfigCurrencies instance;

        public static ConfigCurrencies I
        {
            // The first read loads from file via Load and caches the result, and later reads
            // return the cached instance.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return instance ?? (instance = new ConfigCurrencies().Load()); }
        }

        static ConfigCurrencies()
        {
            MainUnits = I.MainCurrency.ToAmountUnits();
            Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigCurrencies>>().
                Subscribe(a => MainUnits = I.MainCurrency.ToAmountUnits());
        }
        
        /// <summary>
        /// ProtoMember numbers are the field tags in saved data. Renumbering one makes existing
        /// files read into the wrong property or into none.
        /// </summary>
        [ProtoMember(1)]
        public double EuroToUsdRatio { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(2)]
        public double PountToUsdRatio { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(3)]
        public Currencies MainCurrency { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [ProtoMember(4)]
        public double YuanToUSDRatio { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Recomputed from MainCurrency by the static constructor and by its event handler.
        /// </summary>
        public static AmountUnits MainUnits;

        /// <summary>Nothing saved yet: amounts in dollars, the others converted to dollars at these rates (dollars for one
        /// euro, pound, yuan), which the user sets in the currencies' settings.</summary>
        public ConfigCurrencies Default()
        {
            return new ConfigCurrencies { MainCurrency = Currencies.Dollar, EuroToUsdRatio = 1.1, PountToUsdRatio = 1.3, YuanToUSDRatio = 0.14 };
        }
    }

    [Serializable]
    [ProtoContract]
    public class ConfigBetaSerial : SingleFileObject<ConfigBetaSerial>
    {
        private static ConfigBetaSerial instance;

        public static ConfigBetaSerial I
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return instance ?? (instance = new ConfigBetaSerial().Load());
            }
        }

        [ProtoMember(1)]
        public string BetaSerial;
    }
}
