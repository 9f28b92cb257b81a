using System;
using System.IO;

namespace LorriLix
{
  internal static class Decompiler
  {
    /// <summary>
    /// One partly rebuilt expression. Rank is its binding strength: 0 for logical operators, 1 for
    /// comparisons, 2 for additive operators, 3 for multiplicative operators and 10 for a single
    /// term. ParCount is how many function arguments are still to be filled in.
    /// </summary>
    private struct PartialExpr
    {
      public string Expr;
      public int Rank;
      public int ParCount;

      public PartialExpr( string E, int R )
      {
        Expr = E;
        Rank = R;
        ParCount = 0;
      }

      public PartialExpr( string E, int R, int C )
      {
        Expr = E;
        Rank = R;
        ParCount = C;
      }
    }


    private static byte[] Code;
    private static int cC, nC, cS;
    private static StreamWriter SW;
    /// <summary>
    /// Const is the byte offset of the float constant table. GetConst reads entries from it at four
    /// bytes each.
    /// </summary>
    private static int Jumps, Const;
    private static int Indent;

    /// <summary>
    /// A non-function Call is a statement, so it is not counted as a term. Skip counts as a term
    /// and is read as a string literal by Term's default case.
    /// </summary>
    private static bool IsTerm()
    {
      return Code[cC] == (int)Compiler.MachineCode.PushVar || Code[cC] == (int)Compiler.MachineCode.PushUserVar || Code[cC] == (int)Compiler.MachineCode.PushFlag || Code[cC] == (int)Compiler.MachineCode.PushConst || Code[cC] == (int)Compiler.MachineCode.Skip || (Code[cC] == (int)Compiler.MachineCode.Call && Compiler.ComTable[Code[cC + 1]].Function);
    }

    /// <summary>
    /// A unary opcode follows its operand in the bytecode but is printed as a prefix. Any other
    /// byte is put back so that the cursor does not move.
    /// </summary>
    private static string GetUnaryOp()
    {
      switch( Code[cC++] )
      {
        case (int)Compiler.MachineCode.OpMinus: return "-";
        case (int)Compiler.MachineCode.OpInv: return "~";
        case (int)Compiler.MachineCode.OpNot: return "!";
      }

      cC--;
      return "";
    }

    /// <summary>
    /// A byte that is not a binary operator is put back and yields rank -1, which Pair reads as
    /// having no operator.
    /// </summary>
    private static PartialExpr GetBinaryOp()
    {
      switch( Code[cC++] )
      {
        case (int)Compiler.MachineCode.OpAnd: return new PartialExpr( "&", 0 );
        case (int)Compiler.MachineCode.OpOr: return new PartialExpr( "|", 0 );
        case (int)Compiler.MachineCode.OpXor: return new PartialExpr( "^", 0 );
        case (int)Compiler.MachineCode.OpEqu: return new PartialExpr( "=", 1 );
        case (int)Compiler.MachineCode.OpNequ: return new PartialExpr( "<>", 1 );
        case (int)Compiler.MachineCode.OpLess: return new PartialExpr( "<", 1 );
        case (int)Compiler.MachineCode.OpMore: return new PartialExpr( ">", 1 );
        case (int)Compiler.MachineCode.OpLessEqu: return new PartialExpr( "<=", 1 );
        case (int)Compiler.MachineCode.OpMoreEqu: return new PartialExpr( ">=", 1 );
        case (int)Compiler.MachineCode.OpAdd: return new PartialExpr( "+", 2 );
        case (int)Compiler.MachineCode.OpSub: return new PartialExpr( "-", 2 );
        case (int)Compiler.MachineCode.OpMul: return new PartialExpr( "*", 3 );
        case (int)Compiler.MachineCode.OpDiv: return new PartialExpr( "/", 3 );
      }

      cC--;
      return new PartialExpr( "", -1 );
    }

    private static float GetConst( int Ind )
    {
      return BitConverter.ToSingle( Code, Const + 4 * Ind );
    }

    /// <summary>
    /// Reads one operand together with any unary operator that follows it, and gives it rank 10 so
    /// that it is never wrapped in parentheses.
    /// </summary>
    private static PartialExpr Term()
    {
      string Op;
      int Arg = 0;
      float Value;

      switch( Code[cC++] )
      {
        //var
        case (int)Compiler.MachineCode.PushVar:
          Op = Compiler.varNames[Code[cC++]];
          break;

        //uservar
        case (int)Compiler.MachineCode.PushUserVar:
          Op = "V" + Code[cC++];
          break;

        //flag
        case (int)Compiler.MachineCode.PushFlag:
          Op = Compiler.flagNames[Code[cC++]];
          break;

        //const
        case (int)Compiler.MachineCode.PushConst:
          Value = GetConst( Code[cC++] );
          // A NaN constant becomes an empty term, and Pair then adds it to no argument list.
          Op = float.IsNaN( Value ) ? "" : Value.ToString();
          break;

        //command
        case (int)Compiler.MachineCode.Call:
          Op = Compiler.Commands[Code[cC]] + "()";
          Arg = Compiler.ComTable[Code[cC]].nArgs;
          // Skips the command index and two more operand bytes. The empty parentheses are filled
          // in later by Pair, which uses Arg as the count of arguments still needed.
          cC += 3;
          break;

        //string
        default:
          // Any other opcode is a length byte followed by that many characters, and is printed as
          // a quoted string.
          Op = "\"";
          int Len = Code[cC++];
          for( int i = 0;i < Len;i++ )
            Op += (char)Code[cC++];
          Op += "\"";
          break;
      }

      string UnaryOp = GetUnaryOp();

      return new PartialExpr( UnaryOp + Op, 10, Arg );
    }

    /// <summary>
    /// Combines Left with what follows it in the postfix stream. For `a b + c *`, the first call
    /// yields `a+b` at rank 2. The next call sees `*` at rank 3, so Left is wrapped in parentheses
    /// and the result is `(a+b)*c`. Operands of equal rank are not wrapped.
    /// </summary>
    private static PartialExpr Pair( PartialExpr Left )
    {
      PartialExpr Param = Term();

      while( IsTerm() || Param.ParCount > 0 )
      {
        // Left becomes an argument of the pending function. Arguments are filled from last to
        // first. For `a b f` with two arguments, b gives `f(b)`, and then a is inserted in front
        // with a comma to give `f(a,b)`.
        if( Param.ParCount > 0 )
        {
          if( Left.Expr.Length > 0 )
          {
            int Ind = Param.Expr.IndexOf( '(' ) + 1;
            if( Param.Expr[Ind] != ')' )
              Left.Expr += ',';

            Param.Expr = Param.Expr.Insert( Ind, Left.Expr );
          }

          Param.ParCount--;
          return Param;
        }

        Param = Pair( Param );
      }

      // This is reached when no further term and no unfilled function remain.
      PartialExpr Op = GetBinaryOp();

      if( Op.Rank >= 0 )
      {
        if( Left.Rank < Op.Rank )
        {
          Left.Expr = "(" + Left.Expr + ")";
        }

        if( Param.Rank < Op.Rank )
        {
          Param.Expr = "(" + Param.Expr + ")";
        }

        Op.Expr = Left.Expr + Op.Expr + Param.Expr;
      }
      else
      {
        // Without an operator, the two parts are a comma-separated argument list, as used by
        // command statements.
        Op.Expr = Left.Expr;
        if( Param.Expr != "" )
          Op.Expr += "," + Param.Expr;
      }

      return Op;
    }

    /// <summary>
    /// Rebuilds one whole expression, stopping at the first byte that neither starts a term nor is
    /// consumed as an operator.
    /// </summary>
    private static string Expression()
    {
      PartialExpr Expr = Term();

      while( IsTerm() )
      {
        Expr = Pair( Expr );
      }

      return Expr.Expr;
    }

    private static string Indentation()
    {
      return new string( ' ', 3 * Indent );
    }

    public static string Decompile1()
    {
      string S = "";

      while( cC < nC )
      {
        if( Code[cC] >= (int)Compiler.MachineCode.Line0 )
        {
          //newline
          int LN = ( ( Code[cC++] & 0x0F ) << 8 ) + Code[cC++];
          // The line number is held in the low nibble of the marker byte followed by the next
          // byte. For example, `0x?1 0x04` gives (1<<8)+4 = 260. Blank lines are added until the
          // output reaches that line.
          while( cS < LN )
          {
            S += "\r\n";
            cS++;
          }
          continue;
        }

        string Expr = "";

        if( IsTerm() )
        {
          Expr = Expression();
        }

        switch( Code[cC++] )
        {
          //pop
          case (int)Compiler.MachineCode.PopVar:
            Expr = Indentation() + Compiler.varNames[Code[cC++]] + " = " + Expr;
            break;

          //uservar
          case (int)Compiler.MachineCode.PopUserVar:
            Expr = Indentation() + "V" + Code[cC++] + " = " + Expr;
            break;

          //flag
          case (int)Compiler.MachineCode.PopFlag:
            Expr = Indentation() + Compiler.flagNames[Code[cC++]] + " = " + Expr;
            break;

          //set
          case (int)Compiler.MachineCode.SetVar:
            Expr = Indentation() + "set " + Compiler.varNames[Code[cC++]] + " = " + Expr;
            break;

          //set_flag
          case (int)Compiler.MachineCode.SetFlag:
            Expr = Indentation() + "set " + Compiler.flagNames[Code[cC++]] + " = " + Expr;
            break;

          //command
          case (int)Compiler.MachineCode.Call:
            Expr = Indentation() + Compiler.Commands[Code[cC++]] + " " + Expr;
            // The command index has already been read. This skips the two bytes that follow it.
            cC += 2;
            break;

          //if
          case (int)Compiler.MachineCode.If:
            Expr = Indentation() + "if " + Expr + "\r\n";
            cC++;
            Indent++;
            // The `if` line ends with its own newline, so it is counted here rather than by the
            // shared counter at the end of the loop.
            cS++;
            Expr += Decompile1();
            Indent--;
            // Code[cC - 2] is the byte two positions before the current one, after IfElse's extra
            // byte was skipped; IfElse there makes the body be followed by an else branch.
            if( Code[cC - 2] == (int)Compiler.MachineCode.IfElse )
            {
              //else
              Expr += Indentation() + "else\r\n";
              Indent++;
              cS++;
              Expr += Decompile1();
              Indent--;
            }
            Expr += Indentation() + "end";
            break;

          //for
          case (int)Compiler.MachineCode.For:
            Expr = Indentation() + "for V" + Code[cC++] + " = " + Expr + " to ";
            Expr += Expression();
            // The body is read recursively. It returns at ForStep with the step expression as its
            // last, unterminated line, and that line is split off after the final '\n' to become
            // the `step` clause.
            cC += 2;
            Indent++;
            cS++;
            string S1 = Decompile1();
            int Ind = S1.LastIndexOf( '\n' ) + 1;
            Expr += " step " + S1.Substring( Ind ) + "\r\n";
            Expr += S1.Substring( 0, Ind );
            Indent--;
            Expr += Indentation() + "end";
            break;

          //while
          case (int)Compiler.MachineCode.While:
            Expr = Indentation() + "while " + Expr + "\r\n";
            cC++;
            Indent++;
            cS++;
            Expr += Decompile1();
            Indent--;
            Expr += Indentation() + "end";
            break;

          //for end
          case (int)Compiler.MachineCode.ForStep:
            // Ends a for body. The pending expression is the step that the For case splits off.
            cC += 3;
            return S + Expr;

          //if else
          case (int)Compiler.MachineCode.IfElse:
            // Ends an if body and starts an else branch. The If case finds this opcode at cC-2.
            cC++;
            return S + Expr;

          //if end
          case (int)Compiler.MachineCode.IfEnd:
            return S + Expr;

          //while end
          case (int)Compiler.MachineCode.WhileEnd:
            cC++;
            return S + Expr;
        }

        // Every statement, including an `end` line, is counted here.
        S = S + Expr + "\r\n";
        cS++;
      }
      return S;
    }

    public static string Decompile( byte[] aCode, int Id )
    {
      if( aCode == null )
        return null;

      Code = aCode;
      // The header gives the code start at offset 4, its length at offset 6 and the constant table
      // at offset 12, each as a 16-bit value.
      cC = BitConverter.ToInt16( Code, 4 );
      nC = cC + BitConverter.ToInt16( Code, 6 );
      Jumps = BitConverter.ToInt16( Code, 8 );
      Const = BitConverter.ToInt16( Code, 12 );
      Indent = 0;
      cS = 1;

      string S = Decompile1();

      // The file goes in the application's base directory and is replaced on every call with the
      // same id.
      string FileName = AppDomain.CurrentDomain.BaseDirectory + "Decompile" + Id + ".dcp";
      using( SW = new StreamWriter( FileName ) )
      {
        SW.Write( S );
      }

      return S;
    }
  }
}
