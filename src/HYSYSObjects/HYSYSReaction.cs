using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// Phase of an equilibrium reaction.
    /// </summary>
    public enum EquilibriumReactionPhase
    {
        Overall,
        Vapour,
        Liquid
    }

    /// <summary>
    /// Phase of a conversion reaction. Vapor and Vapour are the same phase.
    /// </summary>
    public enum HYSYSConversionReactionPhase
    {
        Overall,
        Vapour,
        Vapor = Vapour,
        Liquid
    }

    /// <summary>
    /// A named set of reactions, attached to a reactor and returned beside it.
    /// </summary>
    public class HYSYSReactionSet : HYSYSBaseObject
    {
        public List<HYSYSReaction> HYSYSReactions { get; set; }

        public HYSYSReactionSet(string name)
        {
            Name = name;
            HYSYSReactions = new List<HYSYSReaction>();
        }
    }

    /// <summary>
    /// What every reaction kind has: its ID and its stoichiometry.
    /// </summary>
    public class HYSYSReaction
    {
        public string ID { get; set; }

        /// <summary>
        /// HYSYS component name to stoichiometric coefficient (negative for reactants).
        /// </summary>
        public IDictionary<string, double> Stoichiometry { get; set; }

        public override string ToString()
        {
            return ID;
        }
    }

    /// <summary>
    /// A conversion reaction: conversion of the base component = C0 + C1*T + C2*T^2.
    /// </summary>
    public class HYSYSConversionReaction : HYSYSReaction
    {
        public double C0 { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }

        /// <summary>
        /// Base component and phase; null when neither was given.
        /// </summary>
        public HYSYSConversionReactionBasis ReactionBasis { get; set; }

        public class HYSYSConversionReactionBasis
        {
            public string BaseComponent { get; set; }
            public HYSYSConversionReactionPhase ReactionPhase { get; set; }
        }
    }

    /// <summary>
    /// An equilibrium reaction. With IsKeqSourceLnEuqation the equilibrium constant comes from
    /// ln(K) = A + B/T + C*ln(T) + D*T + E*T^2 + F*T^3 + G*T^4 + H*T^5 (KeqParams); the
    /// approach is given either as a temperature approach DT or as the fractional approach
    /// C0 + C1*T + C2*T^2.
    /// </summary>
    public class HYSYSEquilibriumReaction : HYSYSReaction
    {
        public KeqParameters KeqParams { get; set; }
        public bool IsKeqSourceLnEuqation { get; set; }
        public EquilibriumReactionPhase Phase { get; set; }
        public string BaseComponent { get; set; }
        public DoubleValue DT { get; set; }
        public double C0 { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }

        public HYSYSEquilibriumReaction()
        {
            KeqParams = new KeqParameters();
            Phase = EquilibriumReactionPhase.Overall;
        }

        /// <summary>
        /// Coefficients A to H of the ln(K) equation.
        /// </summary>
        public class KeqParameters
        {
            public double A { get; set; }
            public double B { get; set; }
            public double C { get; set; }
            public double D { get; set; }
            public double E { get; set; }
            public double F { get; set; }
            public double G { get; set; }
            public double H { get; set; }
        }
    }

    /// <summary>
    /// A kinetic reaction: forward rate k = FrequencyFactor * T^ExtReacRateConst *
    /// exp(-ActivationEnergy/RT), with the forward order of each component.
    /// </summary>
    public class HYSYSKineticReaction : HYSYSReaction
    {
        /// <summary>
        /// The phase text: "L", "V", "L1", "L2", or a reactor's PHASE value.
        /// </summary>
        public string RxnPhase { get; set; }

        public RXBasis Basis { get; set; }
        public string BaseComponent { get; set; }
        public double FrequencyFactor { get; set; }
        public DoubleValue ActivationEnergy { get; set; }

        /// <summary>
        /// The temperature exponent of the rate constant.
        /// </summary>
        public double ExtReacRateConst { get; set; }

        /// <summary>
        /// HYSYS component name to forward order; null when no order was given.
        /// </summary>
        public Dictionary<string, double> FwdOrder { get; set; }
    }
}
