/*
 * Declares the fixed option sets in the P2Objects namespace: column algorithm, kinetics, reaction
 * phase, flow and basis types, condenser, reboiler, efficiency and tray types, liquid-vapor
 * mixing, estimate models, CVAR options, and iteration, profile and property report levels.
 */
namespace P2Objects
{
    public enum ColumnAlgorithmType {IO, SURE, CHEMDIST, ENHANCEDIO, RATEFRAC, LLEX, STDIO};
    public enum KineticsType {POWERLAW, PROCEDURE, SUBROUTINE};
    public enum RXPhase {L, V, L1, L2};
    public enum FlowBasis {M, WT, LV, GV};
    public enum CondenserType {PART, MIXED, BUBB, TFIX, DTBB, NONE, TOTALREFLUX };
    public enum ReboilerType { KETTLE, THERMOSIPHON };
    public enum EfficiencyType {MURPHREE, EQUILIBRIUM, VAPORIZATION};
    public enum LiqVapMixType {COMPLETE, LINEAR, LOG};
    public enum EstimateModel {SIMPLE, CONV, REFIN, CHEM};
    public enum ITERReportLevel {NONE, PARTIAL, ESTIMATE, ALL};
    public enum ProfileReportLevel {NONE, ESTIMATE, ALL, FINAL};
    public enum PropertyReportLevel {BRIEF, PART, ALL};
    public enum P2BasisTypes { M, WT, LV, L, GV};
    public enum CVAROption{ LOG, LINEAR, ADAPTIVE};
    public enum TrayType {VALVE, SIEVE, CAP, V1, V4};
}
