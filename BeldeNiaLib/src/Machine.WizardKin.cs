/*
 * Configures the machine from a setup wizard's answers. WizardKin writes home height, rotation
 * axes, origins, machining mode and camera plane into MachParams, and copies which linear axes the
 * table carries into Kin. When IncludeKin is set, it also appends a chain of mesh elements to
 * Kin.Elements. It first resets shared defaults, then gives the head and bed meshes linear types
 * from the three table flags, and finally a switch on the machine type overrides axes and element
 * types for each layout. Order matters, because several cases copy the head's table-derived type
 * before retyping it.
 */
using static BeldeNiaLib.FAO;
using System;
using System.Collections.Generic;

namespace BeldeNiaLib
{
    public partial class Machine
    {
        #region Wizards

        /// <summary>
        /// Changes MachParams and Kin in place and returns nothing. Values the chosen case does not
        /// touch keep whatever they held before, apart from the defaults reset at the top. If
        /// MachType matches no case, only those defaults, the table flags and the local element
        /// types are set, and Kin.Elements is left unchanged. Elements are appended to whatever
        /// Kin.Elements already holds; this method does not clear the list.
        /// </summary>
        private void WizardKin(WizardParams wparams)
        {
            // These defaults give every case the same starting point: home Z of 150, Rot[0] along
            // +Z, Rot[1] along +Y and both origins at zero. Rot and Ori are indexed at 0 and 1, so
            // each must already hold at least two entries. Ori is only changed inside IncludeKin
            // branches, so without kinematics both origins stay at zero.
            MachParams.HomePosXYZ.Z = 150;
            MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
            MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
            MachParams.Ori[0] = new FAO.Coord(0, 0, 0);
            MachParams.Ori[1] = new FAO.Coord(0, 0, 0);

            // The flags are stored on Kin and are also used below to pick which linear axes each
            // mesh follows.
            Kin.TableX = wparams.TableX;
            Kin.TableY = wparams.TableY;
            Kin.TableZ = wparams.TableZ;

            // All seven meshes are built up front with type O. The switch decides which of them
            // reach Kin.Elements and with what type, offsets and rotations. Each path is the
            // application's base directory plus a MACH subfolder, so the STL files are found next
            // to the executable rather than through the working directory.
            Kinematics.Element ElemHead1 = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//HeadRotArm.stl", Kinematics.ElementType.O, System.Drawing.Color.LightBlue);
            Kinematics.Element ElemHead2 = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//Head.stl", Kinematics.ElementType.O, System.Drawing.Color.LightBlue);
            Kinematics.Element ElemSquareBed1 = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//SquareBedRotArm2.stl", Kinematics.ElementType.O, System.Drawing.Color.White);
            Kinematics.Element ElemSquareBed2 = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//SquareBedRotArm1.stl", Kinematics.ElementType.O, System.Drawing.Color.LightGray);
            Kinematics.Element ElemSquareBed3 = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//SquareBed.stl", Kinematics.ElementType.O, System.Drawing.Color.LightGray);
            Kinematics.Element ElemRoundBedArm = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//RoundBedRotArm.stl", Kinematics.ElementType.O, System.Drawing.Color.White);
            Kinematics.Element ElemRoundBed = new Kinematics.Element(AppDomain.CurrentDomain.BaseDirectory + "MACH//RoundBed.stl", Kinematics.ElementType.O, System.Drawing.Color.LightGray);

            // Splits the linear axes between table and head. Every axis the table carries goes to
            // both bed meshes and the remaining axes go to ElemHead2. Each of the eight true/false
            // combinations has its own branch, and in each one the two sets are complementary. For
            // example, TableX true with Y and Z false reaches the fifth branch: the beds get X and
            // the head gets YZ.
            if (wparams.TableX == true && wparams.TableY == true && wparams.TableZ == true)
            {
                ElemHead2.Type = Kinematics.ElementType.O;
                ElemSquareBed3.Type = Kinematics.ElementType.XYZ;
                ElemRoundBed.Type = Kinematics.ElementType.XYZ;
            }
            else if (wparams.TableX == true && wparams.TableY == true && wparams.TableZ == false)
            {
                ElemHead2.Type = Kinematics.ElementType.Z;
                ElemSquareBed3.Type = Kinematics.ElementType.XY;
                ElemRoundBed.Type = Kinematics.ElementType.XY;
            }
            else if (wparams.TableX == true && wparams.TableY == false && wparams.TableZ == true)
            {
                ElemHead2.Type = Kinematics.ElementType.Y;
                ElemSquareBed3.Type = Kinematics.ElementType.XZ;
                ElemRoundBed.Type = Kinematics.ElementType.XZ;
            }
            else if (wparams.TableX == false && wparams.TableY == true && wparams.TableZ == true)
            {
                ElemHead2.Type = Kinematics.ElementType.X;
                ElemSquareBed3.Type = Kinematics.ElementType.YZ;
                ElemRoundBed.Type = Kinematics.ElementType.YZ;
            }
            else if (wparams.TableX == true && wparams.TableY == false && wparams.TableZ == false)
            {
                ElemHead2.Type = Kinematics.ElementType.YZ;
                ElemSquareBed3.Type = Kinematics.ElementType.X;
                ElemRoundBed.Type = Kinematics.ElementType.X;
            }
            else if (wparams.TableX == false && wparams.TableY == false && wparams.TableZ == true)
            {
                ElemHead2.Type = Kinematics.ElementType.XY;
                ElemSquareBed3.Type = Kinematics.ElementType.Z;
                ElemRoundBed.Type = Kinematics.ElementType.Z;
            }
            else if (wparams.TableX == false && wparams.TableY == true && wparams.TableZ == false)
            {
                ElemHead2.Type = Kinematics.ElementType.XZ;
                ElemSquareBed3.Type = Kinematics.ElementType.Y;
                ElemRoundBed.Type = Kinematics.ElementType.Y;
            }
            else if (wparams.TableX == false && wparams.TableY == false && wparams.TableZ == false)
            {
                // With no table axes, the head takes all three and the beds get O.
                ElemHead2.Type = Kinematics.ElementType.XYZ;
                ElemSquareBed3.Type = Kinematics.ElementType.O;
                ElemRoundBed.Type = Kinematics.ElementType.O;
            }

            // Cases differ in the Mode and CamPlane they write and in the directions placed in
            // Rot[0] and Rot[1]. With IncludeKin they also differ in which meshes are appended, in
            // what order, and with which DX/DY/DZ offsets, RX/RY/RZ rotations and ROT_1/ROT_2
            // types. Types assigned here replace the table-derived ones from above.
            switch (wparams.MachType)
            {

                // In this layout Rot and the camera plane keep their earlier values. Only the
                // square bed is added, with DZ set to -60, and it keeps its table-derived linear
                // type.
                case Machine.WizardMachType.w3A:
                    MachParams.Mode = MachiningMode.Standard;
                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.DZ = -60;
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;

                // The first rotary axis lies along +X, and InvRot1 flips it to -X. Rot[1] is set
                // to +Z.
                case Machine.WizardMachType.w4A_A:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FourAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    MachParams.Rot[1] = new FAO.Coord(0, 0, 1);
                    if (wparams.IncludeKin == true)
                    {
                        // The round bed is shifted by DX -200 and given RY of π/2 radians, a
                        // quarter turn. Setting it to ROT_1 replaces the linear type picked from
                        // the table flags, so in this layout the bed mesh follows the rotary axis
                        // rather than X, Y or Z.
                        ElemRoundBed.DX = -200;
                        ElemRoundBed.RY = Math.PI / 2;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        // This is the only place the bed is added. Without IncludeKin, mode and
                        // axes are still set but Kin gets no element.
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // Same pattern as w4A_A with the axis moved to Y. Rot[0] is ±Y, the camera plane
                // is YZ, and the round bed is offset by DY and turned by RX instead of DX and RY.
                case Machine.WizardMachType.w4A_B:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FourAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    MachParams.Rot[1] = new FAO.Coord(0, 0, 1);
                    if (wparams.IncludeKin == true)
                    {
                        ElemRoundBed.DY = -200;
                        ElemRoundBed.RX = Math.PI / 2;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        Kin.Elements.Add(ElemRoundBed);


                    }
                    break;

                // The rotary axis is ±Z and Rot[1] becomes +X. The round bed gets only a DZ offset
                // and no extra rotation.
                case Machine.WizardMachType.w4A_C:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FourAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        ElemRoundBed.DZ = -200;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // FourAxisH layouts set only Mode and Rot and leave CamPlane as it was. With
                // kinematics, the square bed is added as in w3A, keeping its linear type, and no
                // mesh is given a ROT type.
                case Machine.WizardMachType.w4AH_A:
                    MachParams.Mode = MachiningMode.FourAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    MachParams.Rot[1] = new FAO.Coord(0, 1, 0);

                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.DZ = -60;
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;
                // The rotary axis is ±Y and Rot[1] is +X.
                case Machine.WizardMachType.w4AH_B:
                    MachParams.Mode = MachiningMode.FourAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    MachParams.Rot[1] = new FAO.Coord(1, 0, 0);

                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.DZ = -60;
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;
                // Differs from w4AH_B only in Rot[0], which lies along ±Z.
                case Machine.WizardMachType.w4AH_C:
                    MachParams.Mode = MachiningMode.FourAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    MachParams.Rot[1] = new FAO.Coord(1, 0, 0);

                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.DZ = -60;
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;

                // Five-axis table layouts have two rotary axes. The single flag InvRot1 sets the
                // sign of both Rot[0] and Rot[1], so with InvRot1 true this case gives -X and -Y
                // together.
                case Machine.WizardMachType.w5A_AB:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
                    // Builds a three-mesh chain: ElemSquareBed1 is typed ROT_2, while
                    // ElemSquareBed2 and ElemSquareBed3 are typed ROT_1. Both ElemSquareBed1 and
                    // ElemSquareBed2 are turned by RZ of π/2.
                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.Type = Kinematics.ElementType.ROT_1;
                        ElemSquareBed2.RZ = Math.PI / 2;
                        ElemSquareBed2.Type = Kinematics.ElementType.ROT_1;
                        ElemSquareBed1.RZ = Math.PI / 2;
                        ElemSquareBed1.Type = Kinematics.ElementType.ROT_2;
                        // The ROT_2 mesh is added before the ROT_1 meshes. Every five-axis case
                        // that adds a ROT_2 mesh adds it before the ROT_1 ones.
                        Kin.Elements.Add(ElemSquareBed1);
                        Kin.Elements.Add(ElemSquareBed2);
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;

                // Mirrors w5A_AB with the axes swapped: Rot[0] is ±Y, Rot[1] is ±X and the camera
                // plane is YZ. The same three meshes and types are used, but neither
                // ElemSquareBed1 nor ElemSquareBed2 is given an RZ rotation.
                case Machine.WizardMachType.w5A_BA:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        ElemSquareBed3.Type = Kinematics.ElementType.ROT_1;
                        ElemSquareBed2.Type = Kinematics.ElementType.ROT_1;
                        ElemSquareBed1.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemSquareBed1);
                        Kin.Elements.Add(ElemSquareBed2);
                        Kin.Elements.Add(ElemSquareBed3);
                    }
                    break;

                // Round-bed variant: Rot[0] is ±Z and Rot[1] is ±X. Only two meshes are added: the
                // arm as ROT_2, turned by RZ π/2, and the round bed as ROT_1 with no offset.
                case Machine.WizardMachType.w5A_CA:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        ElemRoundBedArm.RZ = Math.PI / 2;
                        ElemRoundBedArm.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemRoundBedArm);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // Same as w5A_CA except that Rot[1] is ±Y, the camera plane is YZ and the arm gets
                // no RZ rotation.
                case Machine.WizardMachType.w5A_CB:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxis;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
                    if (wparams.IncludeKin == true)
                    {
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        ElemRoundBedArm.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemRoundBedArm);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // FiveAxisH splits the rotary axes between head meshes and the round bed. Here
                // Rot[0] is ±X and Rot[1] is ±Y.
                case Machine.WizardMachType.w5AH_AB:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
                    if (wparams.IncludeKin == true)
                    {
                        // Raises the second rotation origin to Z 160, while Ori[0] stays at the
                        // zero set at the top.
                        MachParams.Ori[1].Z = 160;

                        // The round bed gets the same DX -200 and RY π/2 placement as in w4A_A.
                        ElemRoundBed.DX = -200;
                        ElemRoundBed.RY = Math.PI / 2;
                        ElemHead1.RZ = Math.PI / 2;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        // ElemHead1 takes the linear type the table-flag block gave ElemHead2, for
                        // example YZ when only TableX is true, before ElemHead2 is retyped ROT_2.
                        // Swapping these steps would copy ROT_2 instead.
                        ElemHead1.Type = ElemHead2.Type;
                        ElemHead2.RZ = Math.PI / 2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // The Y/X counterpart of w5AH_AB. The round bed uses DY and RX, and neither head
                // mesh gets an RZ rotation.
                case Machine.WizardMachType.w5AH_BA:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[1].Z = 160;

                        ElemRoundBed.DY = -200;
                        ElemRoundBed.RX = Math.PI / 2;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        // The order is the same as in w5AH_AB: copy ElemHead2's linear type first,
                        // then retype it.
                        ElemHead1.Type = ElemHead2.Type;
                        ElemHead2.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // Rot[0] is ±Z and Rot[1] is ±X. The round bed gets no offset or rotation, and the
                // head meshes get no RZ.
                case Machine.WizardMachType.w5AH_CA:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[1].Z = 160;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        ElemHead1.Type = ElemHead2.Type;
                        ElemHead2.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // Rot[0] is ±Z and Rot[1] is ±Y. The round bed has no offset, and both head meshes
                // are turned by RZ π/2.
                case Machine.WizardMachType.w5AH_CB:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxisH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 0, 1);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[1].Z = 160;
                        ElemHead1.RZ = Math.PI / 2;
                        ElemRoundBed.Type = Kinematics.ElementType.ROT_1;
                        ElemHead1.Type = ElemHead2.Type;
                        ElemHead2.RZ = Math.PI / 2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_2;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                        Kin.Elements.Add(ElemRoundBed);
                    }
                    break;

                // FiveAxisHH puts both ROT types on head meshes and adds no bed mesh, so these
                // cases do not use the beds' table-derived types.
                case Machine.WizardMachType.w5AHH_AB:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxisHH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 1, 0);
                    if (wparams.IncludeKin == true)
                    {
                        // Both origins are raised to Z 160 here, not only Ori[1].
                        MachParams.Ori[0].Z = 160;
                        MachParams.Ori[1].Z = 160;
                        // ElemHead1 becomes ROT_2, offset by DY -160 and DZ 160 and turned by RX
                        // π/2, while ElemHead2 becomes ROT_1. This is the reverse of the FiveAxisH
                        // cases, where ElemHead2 is ROT_2.
                        ElemHead1.DY = -160;
                        ElemHead1.DZ = 160;
                        ElemHead1.RX = Math.PI / 2;
                        ElemHead1.Type = Kinematics.ElementType.ROT_2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_1;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                    }
                    break;

                case Machine.WizardMachType.w5AHH_BA:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxisHH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[1] = new FAO.Coord(1, 0, 0);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[0].Z = 160;
                        MachParams.Ori[1].Z = 160;
                        // The B/A head uses DX 160 instead of DY -160. It adds RZ -π/2 to
                        // ElemHead1 and turns ElemHead2 by RZ π/2.
                        ElemHead1.DX = 160;
                        ElemHead1.DZ = 160;
                        ElemHead1.RX = Math.PI / 2;
                        ElemHead1.RZ = -Math.PI / 2;
                        ElemHead1.Type = Kinematics.ElementType.ROT_2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_1;
                        ElemHead2.RZ = Math.PI / 2;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                    }
                    break;

                // Rot[0] is ±X and Rot[1] is ±Z. The head meshes are typed but given no offsets or
                // rotations.
                case Machine.WizardMachType.w5AHH_AC:
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.Mode = MachiningMode.FiveAxisHH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(-1, 0, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(1, 0, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 0, 1);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[0].Z = 160;
                        MachParams.Ori[1].Z = 160;
                        ElemHead1.Type = Kinematics.ElementType.ROT_2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_1;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                    }
                    break;

                // Rot[0] is ±Y and Rot[1] is ±Z. Both head meshes are turned by RZ π/2, with no
                // offsets.
                case Machine.WizardMachType.w5AHH_BC:
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.Mode = MachiningMode.FiveAxisHH;
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[0] = new FAO.Coord(0, -1, 0);
                    else
                        MachParams.Rot[0] = new FAO.Coord(0, 1, 0);
                    if (wparams.InvRot1 == true)
                        MachParams.Rot[1] = new FAO.Coord(0, 0, -1);
                    else
                        MachParams.Rot[1] = new FAO.Coord(0, 0, 1);
                    if (wparams.IncludeKin == true)
                    {
                        MachParams.Ori[0].Z = 160;
                        MachParams.Ori[1].Z = 160;
                        ElemHead1.RZ = Math.PI / 2;
                        ElemHead1.Type = Kinematics.ElementType.ROT_2;
                        ElemHead2.RZ = Math.PI / 2;
                        ElemHead2.Type = Kinematics.ElementType.ROT_1;
                        Kin.Elements.Add(ElemHead1);
                        Kin.Elements.Add(ElemHead2);
                    }
                    break;

                // Lathe layouts replace the tool database with a new empty list, dropping any
                // tools it held. They set camera pitch p90 and MachineType.Lathe, and add no
                // elements even when IncludeKin is set. Rot keeps the +Z/+Y defaults from the top.
                case Machine.WizardMachType.wLth_ZX:
                    MachParams.ToolDataBase = new List<Tool>();
                    MachParams.CamPlane = MachineParams.CameraPlane.XZ;
                    MachParams.CamPitch = MachineParams.CameraPitch.p90;
                    MachParams.Mode = MachiningMode.Standard;
                    MachParams.Type = MachineType.Lathe;
                    break;

                // Differs from wLth_ZX only in using the YZ camera plane.
                case Machine.WizardMachType.wLth_ZY:
                    MachParams.ToolDataBase = new List<Tool>();
                    MachParams.CamPlane = MachineParams.CameraPlane.YZ;
                    MachParams.CamPitch = MachineParams.CameraPitch.p90;
                    MachParams.Mode = MachiningMode.Standard;
                    MachParams.Type = MachineType.Lathe;
                    break;


            }


        }

        #endregion // Wizards

    }




}
